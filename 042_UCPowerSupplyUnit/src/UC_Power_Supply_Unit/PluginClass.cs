/*
 * Hosts a power-supply page and a cooling-wizard panel inside a plug-in framework, and keeps all
 * shared state in the static DataCenter class. Detection scans the platform's HID list for five
 * hardware IDs and sets DataCenter.deviceModel to 0–4, or to 99 when none is found. Models 3 and
 * up use the _PCIE5 view classes and the others use the plain ones, a split that nearly every
 * method repeats. The host supplies its callbacks and platform data, calls MainEntry to decide
 * whether the page shows, then MapToContent to place it. Later events arrive as 8-byte command
 * headers or as named cooling-wizard requests.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using System.Management;
using System.ComponentModel;

using System.Linq;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Every member reads and writes static DataCenter fields rather than instance fields. Two
    /// PluginClass instances would therefore share one device model, one set of views and one pair
    /// of host callbacks. Both interfaces work on the same fields. The cooling-wizard members
    /// choose between _UC_CoolingWizard and _UC_CoolingWizard_PCIE5 with the same deviceModel &gt;=
    /// 3 test that the page members use to choose between _PSU and _PSU_PCIE5.
    /// </summary>
    public class PluginClass : IPlugin_UI, IPlugin_UI_CoolingWizard
    {
        #region PluginFramework

        /// <summary>
        /// Stores the host-assigned ID. GetMKTName and the ApplyProfile request pass it as the
        /// first argument to C_Client.SendData on every send, so it must be set before either runs.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// Returns the DataCenter value as is. CheckModuleKey builds its registry path from the
        /// same value, and the ApplyProfile message text starts with it.
        /// </summary>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Wraps one WMI device path string as GetUSBDevices reads it. Because the setter is
        /// private, DeviceID cannot change after the constructor has run.
        /// </summary>
        class USBDeviceInfo
        {
            public USBDeviceInfo(string deviceID)
            {
                this.DeviceID = deviceID;
            }
            public string DeviceID { get; private set; }
        }

        /// <summary>
        /// Chooses the page name from DisplayLCID, stores it in DataCenter.DisplayName and returns
        /// that same array. Eight LCIDs have their own localized text, and every other value, 1033
        /// included, falls to the default branch. The language-change command calls this again, so
        /// the stored name follows the new LCID. MapToContent and the USB-change path later
        /// overwrite the array with the default text whenever they create a main window.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    DataCenter.DisplayName = new string[] { "電源供應器" };
                    break;

                case 1031:
                    DataCenter.DisplayName = new string[] { "Netzteil" };
                    break;

                case 1036:
                    DataCenter.DisplayName = new string[] { "Bloc d'alimentation" };
                    break;

                case 1040:
                    DataCenter.DisplayName = new string[] { "Alimentazione" };
                    break;

                case 1042:
                    DataCenter.DisplayName = new string[] { "전원 공급 장치" };
                    break;

                case 1045:
                    DataCenter.DisplayName = new string[] { "Zasilacz" };
                    break;

                case 1055:
                    DataCenter.DisplayName = new string[] { "Güç Kaynağı" };
                    break;

                case 2052:
                    DataCenter.DisplayName = new string[] { "电源" };
                    break;

                // Any LCID not listed above, for example 1041 or 0, gets this text.
                default:
                    DataCenter.DisplayName = new string[] { "Power Supply Unit" };
                    break;
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns 1 when the page should be shown and 0 otherwise. It also sends the matching show
        /// or hide message through Transfer_ToUI, so the host hears the decision twice, once as the
        /// return value and once as a message. The platform check runs only when PlatformInfo is
        /// non-null. An NB platform stops at once, without detection or any message.
        /// </summary>
        public int MainEntry()
        {
            if (CS_CommonAPI.DataCenter.PlatformInfo != null)
            {
                if (CS_CommonAPI.DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.NB)
                {
                    Log.RecordLogWriter("Not support this platform.");
                    DataCenter.bSupportPlatform = false;
                    return 0;
                }
            }
            // This is set before any detection. Release then runs its teardown on every platform
            // except NB, even when no device is found afterwards.
            DataCenter.bSupportPlatform = true;

            Log.RecordLogWriter("");
            Log.RecordLogWriter("/***** MainEntry Start ******/");

            // The list must exist before DetectAllUsbDevice runs, because that method clears it
            // first and then fills it.
            DataCenter.list_CurrentDevice = new List<string>();
            // This sets deviceModel and bUSBConnected, and GetMKTName logging, CoolWizardInit, the
            // ByModule poll and the model check below all read them. The steps must stay in this
            // order.
            DetectAllUsbDevice();

            GetMKTName();
            // This runs after detection because it builds the wizard family that deviceModel
            // selects. With 99 it builds nothing.
            CoolWizardInit();
            int _iByModule = 0;
            // Polling happens only when a device was found and the registry Version value contains
            // "1." (for example "1.0.5" passes and "2.0" does not). Each try reads ByModule and
            // sleeps 50 ms while the value is -1. The wait ends at the first other value or after
            // 50 tries, which is about 2.5 seconds of blocking on the calling thread.
            if (DataCenter.bUSBConnected && C_Registry.GetKeyValue(@"Component\Power Supply Unit", "Version").Contains("1."))
            {
                for (int i = 0; i < 50; i++)
                {
                    _iByModule = C_Registry.GetKeyIntValue(@"Component\Power Supply Unit", "ByModule");
                    if (_iByModule == -1)
                    {
                        Thread.Sleep(50);
                    }
                    else
                    {
                        // i is the zero-based try on which ByModule stopped being -1, so a logged
                        // 0 means the value was ready on the first read and no sleep happened.
                        Log.RecordLogWriter("MainEntry => Display PSU count: " + i.ToString());
                        break;
                    }
                }
                // If the value is still -1 after all 50 tries, the page is hidden and 0 is
                // returned before the model check. Any other value, 0 included, falls through to
                // the model check below.
                if (_iByModule == -1)
                {
                    Log.RecordLogWriter("No Display PSU because ByModule = -1");
                    Log.RecordLogWriter("MainEntry Hidden PSU");
                    // Hides through the host callback and returns 0 without reaching the model
                    // check, so a unit whose ByModule value never leaves -1 keeps the page hidden.
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PSU);
                    return 0;
                }
            }

            // A model in 0–4 means one of the five known units was detected. The 99 that
            // DetectAllUsbDevice leaves when nothing matches goes to the hide branch.
            if (DataCenter.deviceModel >= 0 && DataCenter.deviceModel < 5)
            {
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PSU);
                Log.RecordLogWriter("MainEntry Display PSU");
                return 1;
            }
            else
            {
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PSU);
                Log.RecordLogWriter("MainEntry Hidden PSU");
                return 0;
            }
        }
        /// <summary>
        /// Builds the cooling-wizard view for the detected family, or reuses an existing one, and
        /// gives it a fresh background Thread_Monitor. The thread is not started here.
        /// ChangeSupport is the method that replaces this thread and starts one. With deviceModel
        /// 99 nothing is built, so RetCoolingPage can return null until a device arrives.
        /// </summary>
        public void CoolWizardInit()
        {
            if (DataCenter.deviceModel != 99)
            {
                if (DataCenter.deviceModel >= 3)
                {
                    // The wizard is built only once per family. An existing wizard keeps its state
                    // and only gets a new Thread object bound to its Monitor method.
                    if (DataCenter._UC_CoolingWizard_PCIE5 == null)
                    {
                        DataCenter._UC_CoolingWizard_PCIE5 = new UC_CoolingWizard_PCIE5();
                    }
                    if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                    {
                        DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor = new Thread(new ThreadStart(DataCenter._UC_CoolingWizard_PCIE5.Monitor));
                        // IsBackground lets the process exit while Monitor is still running, once
                        // the thread has been started elsewhere.
                        DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.IsBackground = true;
                    }
                }
                else
                {
                    if (DataCenter._UC_CoolingWizard == null)
                    {
                        DataCenter._UC_CoolingWizard = new UC_CoolingWizard();
                    }
                    if (DataCenter._UC_CoolingWizard != null)
                    {
                        DataCenter._UC_CoolingWizard.Thread_Monitor = new Thread(new ThreadStart(DataCenter._UC_CoolingWizard.Monitor));
                        DataCenter._UC_CoolingWizard.Thread_Monitor.IsBackground = true;
                    }
                }

            }
        }

        /// <summary>
        /// Resets the detection state, then scans PlatformInfo.HIDInfo in order. It records each
        /// HardwareID and stops at the first one that contains a known VID/PID pair. Because of the
        /// break, list_CurrentDevice holds the IDs only up to and including that first match. The
        /// USB-change handler treats any ID missing from this list as newly arrived, so entries
        /// after the match can show up there later. An empty HIDInfo leaves deviceModel at 99 and
        /// bUSBConnected false.
        /// </summary>
        public void DetectAllUsbDevice()
        {
            DataCenter.list_CurrentDevice.Clear();
            // 99 stands for no detected unit. Other methods test either for 99 or for the 0–4
            // range.
            DataCenter.deviceModel = 99;
            DataCenter.bUSBConnected = false;
            Log.RecordLogWriter("----- DetectAllUsbDevice start -----");
            if (DataCenter.PlatformInfo.HIDInfo.Count > 0)
            {
                for (int i = 0; i < DataCenter.PlatformInfo.HIDInfo.Count; i++)
                {
                    DataCenter.list_CurrentDevice.Add(DataCenter.PlatformInfo.HIDInfo.ElementAt(i).HardwareID);
                    // Contains is a substring test, so a full ID such as
                    // HID\VID_0DB0&PID_E749&MI_00\7&abc still matches. The five pairs map to
                    // models 0 through 4 in the order tested here. Later code sends models 3 and 4
                    // to the _PCIE5 classes and models 0 to 2 to the plain ones.
                    if (DataCenter.PlatformInfo.HIDInfo[i].HardwareID.Contains("VID_0DB0&PID_E749"))
                    {
                        DataCenter.deviceModel = 0;
                        DataCenter.bUSBConnected = true;
                        Log.RecordLogWriter("Detect device >> Display UI. Device = 0");
                        break;
                    }
                    else if (DataCenter.PlatformInfo.HIDInfo[i].HardwareID.Contains("VID_0DB0&PID_56D4"))
                    {
                        DataCenter.deviceModel = 1;
                        DataCenter.bUSBConnected = true;
                        Log.RecordLogWriter("Detect device >> Display UI. Device = 1");
                        break;
                    }
                    else if (DataCenter.PlatformInfo.HIDInfo[i].HardwareID.Contains("VID_0DB0&PID_C9EB"))
                    {
                        DataCenter.deviceModel = 2;
                        DataCenter.bUSBConnected = true;
                        Log.RecordLogWriter("Detect device >> Display UI. Device = 2");
                        break;
                    }
                    else if (DataCenter.PlatformInfo.HIDInfo[i].HardwareID.Contains("VID_0DB0&PID_AA6F"))
                    {
                        DataCenter.deviceModel = 3;
                        DataCenter.bUSBConnected = true;
                        Log.RecordLogWriter("Detect device >> Display UI. Device = 3");
                        break;
                    }
                    else if (DataCenter.PlatformInfo.HIDInfo[i].HardwareID.Contains("VID_0DB0&PID_808C"))
                    {
                        DataCenter.deviceModel = 4;
                        DataCenter.bUSBConnected = true;
                        Log.RecordLogWriter("Detect device >> Display UI. Device = 4");
                        break;
                    }
                }
            }
            // This is logged whether or not a match was found. A logged 99 means no known unit was
            // in the list.
            Log.RecordLogWriter("Update current device list finish, deviceModel : " + DataCenter.deviceModel.ToString());
        }
        /// <summary>
        /// Tells the host UI to show the page only when a device is connected and the ByModule
        /// value under Component\ plus ComponentName is greater than 0. A disconnected device
        /// always hides the page, and the registry is not read. The USB-change handler calls this
        /// right after it changes bUSBConnected, so the flag read here is the new value.
        /// </summary>
        void CheckModuleKey()
        {
            if (DataCenter.bUSBConnected)
            {
                if (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.ComponentName, "ByModule") > 0)
                {
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PSU);
                    Log.RecordLogWriter("CheckModuleKey : Display PSU");
                }
                else
                {
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PSU);
                    Log.RecordLogWriter("CheckModuleKey : Hide PSU");
                }
            }
            else
            {
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PSU);
                Log.RecordLogWriter("Hide PSU");
            }
        }
        /// <summary>
        /// Asks the service for the name with CMD_MKT_Name. The name is stored in sMKT_Name only
        /// when the reply is non-null, non-empty and does not start with a zero byte. Any other
        /// reply leaves the earlier name in place, and the log line shows whichever value is
        /// current.
        /// </summary>
        private void GetMKTName()
        {
            byte[] _result;
            // The reply bytes are taken as the name itself. No length prefix or status byte is
            // read apart from the first-byte zero test below.
            _result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MKT_Name);

            if (_result != null && _result.Length > 0 && _result[0] != 0)
            {
                DataCenter.sMKT_Name = Encoding.UTF8.GetString(_result);
            }
            Log.RecordLogWriter("PSU (UWP) Get MKT Name: " + DataCenter.sMKT_Name);
        }
        /// <summary>
        /// Get all current USB device connected
        /// </summary>
        /// <returns></returns>
        private List<USBDeviceInfo> GetUSBDevices()
        {
            // Queries the WMI class Win32_USBControllerDevice, whose instances link a USB
            // controller to a device. Each instance's Dependent property is a WMI object path
            // string that names the device, and that string becomes DeviceID.
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher(@"Select * From Win32_USBControllerDevice"))
            {
                // Get runs the query. The searcher is disposed as the using block ends, and the
                // returned collection is enumerated and disposed separately below.
                collection = searcher.Get();
            }

            foreach (var device in collection)
            {
                devices.Add(new USBDeviceInfo(
                    (string)device.GetPropertyValue("Dependent")
                    ));
            }

            collection.Dispose();
            return devices;
        }
        /// <summary>
        /// Creates the main window for the detected family on first use and places it in
        /// Grid_Content, the container the host supplies. For models outside 0–4, nothing is
        /// created and the host is told to hide the page instead.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            Log.RecordLogWriter("PSU (UWP) MapToContent: 0 ");
            if (DataCenter.deviceModel >= 0 && DataCenter.deviceModel < 5)
            {
                // The window is built only while the field for the current family is still null,
                // so repeat calls reuse the same instance and keep its state. The two families
                // have separate fields: model 4 tests _PSU_PCIE5 and model 1 tests _PSU.
                if ((DataCenter.deviceModel >= 3 && DataCenter._PSU_PCIE5 == null) == true || (DataCenter.deviceModel < 3 && DataCenter._PSU == null) == true)
                {
                    try
                    {
                        Log.RecordLogWriter("PSU (UWP) MapToContent: 1 ");
                        if (DataCenter.deviceModel >= 3)
                        {
                            DataCenter._PSU_PCIE5 = new UC_PSUMainWindow_PCIE5();
                            if (DataCenter._PSU_PCIE5 != null)
                            {
                                // Creating a window resets DataCenter.DisplayName to the default
                                // text. This replaces any localized name that DisplayName() stored
                                // earlier.
                                DataCenter.DisplayName = new string[1] { "Power Supply Unit" };
                            }
                        }
                        else
                        {
                            DataCenter._PSU = new UC_PSUMainWindow();
                            if (DataCenter._PSU != null)
                            {
                                DataCenter.DisplayName = new string[1] { "Power Supply Unit" };
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failed construction is only logged. The method still goes on to the
                        // placement step with whatever the field holds.
                        Log.RecordLogWriter("MapToContent Exception 1: " + ex.ToString(), true);
                    }
                }
                Log.RecordLogWriter("PSU (UWP) MapToContent: 2 ");

                if (DataCenter.deviceModel >= 3)
                {
                    // A WPF element can have only one parent panel, and adding it to Grid_Content
                    // while it is still in another panel's Children throws. The window is
                    // therefore removed from its old parent first. On the first call Parent is
                    // null and nothing is removed.
                    Panel aOldParent = DataCenter._PSU_PCIE5?.Parent as Panel;
                    if (aOldParent != null)
                        aOldParent.Children.Remove(DataCenter._PSU_PCIE5);

                    // Grid_Content now owns the window until a later MapToContent call moves it to
                    // another container.
                    Grid_Content.Children.Add(DataCenter._PSU_PCIE5);
                }
                else
                {
                    Panel aOldParent = DataCenter._PSU?.Parent as Panel;
                    if (aOldParent != null)
                        aOldParent.Children.Remove(DataCenter._PSU);

                    Grid_Content.Children.Add(DataCenter._PSU);
                }
            }
            else
            {
                // Models outside 0–4, such as 99 after a scan with no match, send a hide message
                // and add nothing to the grid.
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PSU);
            }
        }

        /// <summary>
        /// Stops the periodic work of the current family's views and clears that family's
        /// cooling-wizard reference. The main window fields keep their values. Which family is torn
        /// down depends on deviceModel when Release is called. After the model has been reset to
        /// 99, the _PCIE5 side is handled, because 99 &gt;= 3.
        /// </summary>
        public void Release()
        {
            // The theme file the wizard page merged into Application.Current for the fan views
            // goes with the plug-in.
            DataCenter.RemoveApplicationTheme();

            // On an NB platform MainEntry stopped before detection, so the timer and thread
            // teardown below is skipped.
            if (!DataCenter.bSupportPlatform)
                return;

            Log.RecordLogWriter("PSU PCIE5 Release");
            Log.RecordLogWriter("==============================================================================");
            if (DataCenter.deviceModel >= 3)
            {
                if (DataCenter._PSU_PCIE5 != null)
                {
                    // The three dashboard timers (save CSV, save-button enable and hint) are each
                    // stopped only when the dashboard page and that timer exist. A missing page
                    // skips all three without error.
                    if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5 != null)
                    {
                        if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5._saveCSV_timer != null)
                        {
                            DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5._saveCSV_timer.Stop();
                            Log.RecordLogWriter("Stop save CSV timer");
                        }
                    }

                    if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5 != null)
                    {
                        if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5._enable_timer != null)
                        {
                            DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5._enable_timer.Stop();
                            Log.RecordLogWriter("Stop save button timer");
                        }
                    }

                    if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5 != null)
                    {
                        if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5._hint_timer != null)
                        {
                            DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5._hint_timer.Stop();
                            Log.RecordLogWriter("Stop hint timer");
                        }
                    }

                    // The monitor thread is aborted only inside the check that the main window
                    // exists. The wizard field below is cleared in either case.
                    if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                    {
                        if (DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor != null)
                        {
                            DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.Abort();
                            Log.RecordCWLogWriter("Stop Monitor thread.");
                        }
                    }
                }
                // Clearing the field makes the next CoolWizardInit, ChangeSupport,
                // ChangeNotSupport or SupportStatus request build a new wizard.
                DataCenter._UC_CoolingWizard_PCIE5 = null;
            }
            else
            {
                // Models 0–2 get the same teardown, using the plain dashboard and wizard fields.
                if (DataCenter._PSU != null)
                {
                    if (DataCenter._PSU._UC_Dashboard_Page != null)
                    {
                        if (DataCenter._PSU._UC_Dashboard_Page._saveCSV_timer != null)
                        {
                            DataCenter._PSU._UC_Dashboard_Page._saveCSV_timer.Stop();
                            Log.RecordLogWriter("Stop save CSV timer");
                        }
                    }
                    if (DataCenter._PSU._UC_Dashboard_Page != null)
                    {
                        if (DataCenter._PSU._UC_Dashboard_Page._enable_timer != null)
                        {
                            DataCenter._PSU._UC_Dashboard_Page._enable_timer.Stop();
                            Log.RecordLogWriter("Stop save button timer");
                        }
                    }
                    if (DataCenter._PSU._UC_Dashboard_Page != null)
                    {
                        if (DataCenter._PSU._UC_Dashboard_Page._hint_timer != null)
                        {
                            DataCenter._PSU._UC_Dashboard_Page._hint_timer.Stop();
                            Log.RecordLogWriter("Stop hint timer");
                        }
                    }
                    if (DataCenter._UC_CoolingWizard != null)
                    {
                        if (DataCenter._UC_CoolingWizard.Thread_Monitor != null)
                        {
                            DataCenter._UC_CoolingWizard.Thread_Monitor.Abort();
                            Log.RecordCWLogWriter("Stop Monitor thread.");
                        }
                    }
                }
                DataCenter._UC_CoolingWizard = null;
            }
        }
        /// <summary>
        /// Stores the platform data the host sends, then re-skins the views that already exist.
        /// UI_Platform picks an image dictionary file. For each existing view, the merged
        /// dictionary loaded from the component's Resources/Img/ folder is swapped for that file,
        /// unless it is already the one in use. Views that are still null are skipped, so a view
        /// built later keeps its own default images until this method runs again. The temperature
        /// unit is copied last.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // This is stored first because the style choice below and almost every other method
            // read DataCenter.PlatformInfo.
            DataCenter.PlatformInfo = PlatformInfo;

            //config color path
            try
            {
                #region Stlye_A

                // Each branch below tests one set of UI_Platform values. The first group shares
                // one image file. The final else handles every value not listed and uses the same
                // file as the second group.
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||     //PELRAVEL
                    DataCenter.PlatformInfo.UI_Platform == 6 ||     //MPG
                    DataCenter.PlatformInfo.UI_Platform == 14 ||    //GUNGNIR
                    DataCenter.PlatformInfo.UI_Platform == 16 ||    //MAG
                    DataCenter.PlatformInfo.UI_Platform == 21       //MEG
                )
                {
                    // deviceModel decides which pair of views is re-skinned. Models 3 and up, 99
                    // included, use _PSU_PCIE5 and _UC_CoolingWizard_PCIE5. The rest use _PSU and
                    // _UC_CoolingWizard.
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            // First throws InvalidOperationException when no merged dictionary's
                            // Source contains the Img path. The catch at the end of the method
                            // then logs the message, and every remaining swap and the
                            // temperature-unit step are skipped for that call. When a dictionary
                            // matches, IndexOf gives its position.
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            // Replacing the entry at the same index keeps its place in
                            // MergedDictionaries. WPF searches merged dictionaries from the last
                            // one backwards, so moving the entry could let another dictionary's
                            // images win. The Contains test skips the reload when the file is
                            // already applied, so a second call with the same UI_Platform changes
                            // nothing.
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("GamingImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                // The pack URI points into the assembly named by UC_ComponentName,
                                // so the file must be a compiled resource of that assembly.
                                // Otherwise the load fails in the same way as a missing
                                // dictionary.
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            // The wizard has its own Resources, separate from the main window's,
                            // so it needs its own lookup and swap even after the window has been
                            // handled.
                            _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("GamingImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            // Models 0–2 go through the same lookup and in-place swap on the plain
                            // window and wizard.
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("GamingImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("GamingImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }
                #endregion

                #region Stlye_B
                else if (DataCenter.PlatformInfo.UI_Platform == 2 ||    //NB
                         DataCenter.PlatformInfo.UI_Platform == 5 ||    //RE
                         DataCenter.PlatformInfo.UI_Platform == 9 ||    //DP
                         DataCenter.PlatformInfo.UI_Platform == 13 ||    //BS
                         DataCenter.PlatformInfo.UI_Platform == 15 ||      //STG
                         DataCenter.PlatformInfo.UI_Platform == 22      //TROY BUILD_GRAY
                )
                {
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            // This uses the same lookup and swap as the first group, with the
                            // second group's file. The final else branch repeats the same step.
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("PrestigeImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("PrestigeImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("PrestigeImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("PrestigeImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }
                #endregion

                #region Stlye_C - EVA Dark
                else if (DataCenter.PlatformInfo.UI_Platform == 3)  //EVA_Dark
                {
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            // UI_Platform 3 alone selects this file. The lookup and in-place swap
                            // are the same as in the other branches.
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("EVA_Dark.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("EVA_Dark.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("EVA_Dark.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }
                #endregion

                #region Stlye_D - EVA Light
                else if (DataCenter.PlatformInfo.UI_Platform == 4)  //EVA_Light
                {
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            // UI_Platform 4 alone selects this file. Both views of the chosen
                            // family are swapped as in the earlier branches.
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("EVA_Light.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("EVA_Light.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("EVA_Light.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("EVA_Light.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }
                #endregion

                #region Stlye_E - High Contrast
                else if (DataCenter.PlatformInfo.UI_Platform == 7) //HighContrast_Dark
                {
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            // UI_Platform 7 alone selects this file, and the swap is skipped when
                            // the dictionary already contains that name.
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("HighContrast.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/HighContrast.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("HighContrast.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/HighContrast.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("HighContrast.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/HighContrast.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("HighContrast.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/HighContrast.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }

                #endregion

                #region Stlye_F - MHotW
                else if (DataCenter.PlatformInfo.UI_Platform == 10)  //MHotW
                {
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            // UI_Platform 10 alone selects this file, using the same in-place
                            // replacement.
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("MonsterHunter.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/MonsterHunter.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("MonsterHunter.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/MonsterHunter.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("MonsterHunter.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/MonsterHunter.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("MonsterHunter.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/MonsterHunter.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }

                #endregion

                #region Stlye_G - Stalker2
                else if (DataCenter.PlatformInfo.UI_Platform == 11)  //Stalker2
                {
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            // UI_Platform 11 alone selects this file, using the same in-place
                            // replacement.
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("Stalker2.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Stalker2.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("Stalker2.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Stalker2.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("Stalker2.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Stalker2.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("Stalker2.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Stalker2.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }
                #endregion

                #region Stlye_H - ToyStory
                else if (DataCenter.PlatformInfo.UI_Platform == 12)  //ToyStory
                {
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            // UI_Platform 12 alone selects this file, using the same in-place
                            // replacement.
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("ToyStory.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/ToyStory.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("ToyStory.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/ToyStory.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("ToyStory.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/ToyStory.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("ToyStory.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/ToyStory.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }
                #endregion

                #region Stlye_I - Prestige
                else
                {
                    // This branch is reached for every UI_Platform value not tested above, 0 and 8
                    // among them, so such a platform gets the same file as the second group.
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("PrestigeImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index].Source.ToString().Contains("PrestigeImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._PSU.Resources.MergedDictionaries[_index].Source.ToString().Contains("PrestigeImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                            if (_index != -1 && DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index].Source.ToString().Contains("PrestigeImage.xaml") == false)
                            {
                                ResourceDictionary res_Style = new ResourceDictionary();
                                res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                            }
                        }
                    }
                }
                #endregion
                // -1 means the platform sent no unit. In that case, PELRAVELTempUnit keeps its
                // previous value.
                if (DataCenter.PlatformInfo.Degree_Temperature > -1)
                {
                    // The unit is copied only when at least one of the two views tested below
                    // exists. With neither built, PELRAVELTempUnit keeps its value even though the
                    // platform sent one.
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU != null)
                        {
                            int iUnit = -1;
                            iUnit = DataCenter.PlatformInfo.Degree_Temperature;
                            if (iUnit != -1)
                            {
                                DataCenter.PELRAVELTempUnit = iUnit;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int iUnit = -1;
                            iUnit = DataCenter.PlatformInfo.Degree_Temperature;
                            if (iUnit != -1)
                            {
                                DataCenter.PELRAVELTempUnit = iUnit;
                            }
                        }
                    }
                    else
                    {
                        if (DataCenter._PSU != null)
                        {
                            int iUnit = -1;
                            iUnit = DataCenter.PlatformInfo.Degree_Temperature;
                            if (iUnit != -1)
                            {
                                DataCenter.PELRAVELTempUnit = iUnit;
                            }
                        }
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int iUnit = -1;
                            iUnit = DataCenter.PlatformInfo.Degree_Temperature;
                            if (iUnit != -1)
                            {
                                DataCenter.PELRAVELTempUnit = iUnit;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, without the stack. The exception does not
                // reach the host.
                Log.RecordLogWriter("Transfer_StructData Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Compares the first 8 bytes of SourceData with each known command header using
        /// C_API.CompareBytes. A result of 0 selects that branch, and at most one branch runs.
        /// Every path returns an empty array, so the caller never gets data back. A null SourceData
        /// skips everything, the start log line included.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                Log.RecordLogWriter("----- Transfer_Command Start -----");
                // This branch runs detection again and refreshes the name, then restarts the
                // profile timer of the current family's main window and asks that window to scan
                // again.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                {
                    try
                    {
                        Log.RecordLogWriter("Transfer_Command : CMD_WndProc_S3S4 ");
                        // Detection and the name request run even when neither main window exists.
                        // Only the timer step below needs a window.
                        DetectAllUsbDevice();
                        GetMKTName();
                        if (DataCenter.deviceModel >= 3)
                        {
                            // list_CurrentDevice is non-empty whenever HIDInfo had at least one
                            // entry, because DetectAllUsbDevice adds each ID before testing it.
                            if (DataCenter.list_CurrentDevice.Count > 0)
                            {
                                if (DataCenter._PSU_PCIE5 != null)
                                {
                                    if (DataCenter._PSU_PCIE5._timerProfile != null)
                                    {
                                        DataCenter._PSU_PCIE5._timerProfile.Stop();
                                        // Joining the current thread with a timeout blocks the
                                        // calling thread for the full 1000 ms, since a thread
                                        // cannot end while it waits on itself. The timer restarts
                                        // about one second after it was stopped.
                                        Thread.CurrentThread.Join(1000);
                                        DataCenter._PSU_PCIE5._timerProfile.Start();
                                        DataCenter._PSU_PCIE5.ScanDev();
                                    }
                                }
                            }
                            else
                            {
                                if (DataCenter._PSU_PCIE5._timerProfile != null)
                                {
                                    DataCenter._PSU_PCIE5._timerProfile.Start();
                                }
                            }
                        }
                        else
                        {
                            if (DataCenter.list_CurrentDevice.Count > 0)
                            {
                                if (DataCenter._PSU != null)
                                {
                                    if (DataCenter._PSU._timerProfile != null)
                                    {
                                        DataCenter._PSU._timerProfile.Stop();
                                        Thread.CurrentThread.Join(1000);
                                        DataCenter._PSU._timerProfile.Start();
                                        // ScanDev runs after the timer restart, so every
                                        // CMD_WndProc_S3S4 command is followed by a scan when a
                                        // window and its timer exist.
                                        DataCenter._PSU.ScanDev();
                                    }
                                }
                            }
                            else
                            {
                                if (DataCenter._PSU._timerProfile != null)
                                {
                                    DataCenter._PSU._timerProfile.Start();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.RecordLogWriter("Send CMD_WndProc_S3S4 fail. " + ex.Message, true);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload is everything after the 8-byte header, so SourceData needs at
                    // least 12 bytes. BitConverter.ToUInt32 reads the first 4 payload bytes in the
                    // machine's byte order. On a little-endian machine, the bytes 09 04 00 00 give
                    // 1033.
                    byte[] _main = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, _main, 0, _main.Length);
                    Log.RecordLogWriter("Change UI style language. ");
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(_main, 0);

                    // Refreshes DataCenter.DisplayName for the new LCID before any view is
                    // touched.
                    DisplayName();

                    // Clearing the dictionary makes Title_Content_MultiLang load the file for the
                    // new LCID, because it loads only when the field is null. The title lines
                    // below read Str_lb_PSU from this reloaded dictionary.
                    DataCenter.res_PSULangDictionary = null;
                    Title_Content_MultiLang();
                    if (DataCenter.deviceModel >= 3)
                    {
                        if (DataCenter._PSU_PCIE5 != null)
                        {
                            int _index = -1;
                            try
                            {
                                // The Langs dictionary is found by its path prefix and replaced in
                                // place by Langs/{LCID}.xaml, so 1042 gives Langs/1042.xaml. If
                                // that file is missing, setting Source throws, and the catch below
                                // loads Langs/1033.xaml into the same slot.
                                _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.UC_ComponentName))));
                                if (_index != -1)
                                {
                                    ResourceDictionary _res_Style = new ResourceDictionary();
                                    _res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                    DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = _res_Style;
                                    // iSystemDefaultLangID follows the file actually loaded: the
                                    // new LCID here, and 1033 in the fallback below.
                                    DataCenter._PSU_PCIE5.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;

                                    switch (DataCenter.deviceModel)
                                    {
                                        case 0:
                                            DataCenter._PSU_PCIE5.tb_Title_Name.Text = (string)DataCenter.res_PSULangDictionary["Str_lb_PSU"] + " (MEG Ai1000P PCIE5)";
                                            break;
                                        case 1:
                                            DataCenter._PSU_PCIE5.tb_Title_Name.Text = (string)DataCenter.res_PSULangDictionary["Str_lb_PSU"] + " (MEG Ai1300P PCIE5)";
                                            break;
                                    }

                                    if (DataCenter._PSU_PCIE5 != null && DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5 != null)
                                    {
                                        // UpdateTextContent runs after the swap, so the dashboard
                                        // reads its text from the new dictionary.
                                        DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5.UpdateTextContent();
                                    }
                                }
                            }
                            catch
                            {
                                try
                                {
                                    // The fallback runs only when the slot was found. If First
                                    // threw because there is no Langs dictionary, _index is still
                                    // -1 and nothing is loaded. Any failure in the fallback itself
                                    // is swallowed.
                                    if (_index != -1)
                                    {
                                        ResourceDictionary _res_Style = new ResourceDictionary();
                                        _res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                        DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = _res_Style;
                                        DataCenter._PSU_PCIE5.iSystemDefaultLangID = 1033;
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }

                            // _index is reset so that a failed Custom lookup is not mistaken for
                            // the Langs slot found above.
                            _index = -1;
                            try
                            {
                                // The Custom dictionary follows the same pattern, with
                                // Custom/{LCID}.xaml and a Custom/1033.xaml fallback. Unlike the
                                // Langs step, it leaves iSystemDefaultLangID unchanged.
                                _index = DataCenter._PSU_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._PSU_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.UC_ComponentName))));
                                if (_index != -1)
                                {
                                    ResourceDictionary res_Style = new ResourceDictionary();
                                    res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                    DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                                }
                            }
                            catch
                            {
                                try
                                {
                                    if (_index != -1)
                                    {
                                        ResourceDictionary res_Style = new ResourceDictionary();
                                        res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                        DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                                        DataCenter._PSU_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }

                        // The PCIE5 wizard gets the same Langs and Custom swaps, with the same
                        // fallbacks and without any title or dashboard refresh.
                        if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                        {
                            int _index = -1;
                            try
                            {
                                _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.UC_ComponentName))));
                                if (_index != -1)
                                {
                                    ResourceDictionary _res_Style = new ResourceDictionary();
                                    _res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                    DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = _res_Style;
                                    DataCenter._UC_CoolingWizard_PCIE5.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                                }
                            }
                            catch
                            {
                                try
                                {
                                    if (_index != -1)
                                    {
                                        ResourceDictionary _res_Style = new ResourceDictionary();
                                        _res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                        DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = _res_Style;
                                        DataCenter._UC_CoolingWizard_PCIE5.iSystemDefaultLangID = 1033;
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }

                            _index = -1;
                            try
                            {
                                _index = DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.UC_ComponentName))));
                                if (_index != -1)
                                {
                                    ResourceDictionary res_Style = new ResourceDictionary();
                                    res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                    DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                                }
                            }
                            catch
                            {
                                try
                                {
                                    if (_index != -1)
                                    {
                                        ResourceDictionary res_Style = new ResourceDictionary();
                                        res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                        DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                                        DataCenter._UC_CoolingWizard_PCIE5.Resources.MergedDictionaries[_index] = res_Style;
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                    }
                    else
                    {
                        // Models 0–2 and the plain views follow the same steps as the PCIE5 branch
                        // above.
                        if (DataCenter._PSU != null)
                        {
                            int _index = -1;
                            try
                            {
                                _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.UC_ComponentName))));
                                if (_index != -1)
                                {
                                    ResourceDictionary _res_Style = new ResourceDictionary();
                                    _res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                    DataCenter._PSU.Resources.MergedDictionaries[_index] = _res_Style;
                                    DataCenter._PSU.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;

                                    // Models 0 and 1 get a fixed model suffix after the localized
                                    // label. Model 2 leaves tb_Title_Name as it was, and the
                                    // dashboard text is refreshed either way.
                                    switch (DataCenter.deviceModel)
                                    {
                                        case 0:
                                            DataCenter._PSU.tb_Title_Name.Text = (string)DataCenter.res_PSULangDictionary["Str_lb_PSU"] + " (MEG Ai1000P PCIE5)";
                                            break;
                                        case 1:
                                            DataCenter._PSU.tb_Title_Name.Text = (string)DataCenter.res_PSULangDictionary["Str_lb_PSU"] + " (MEG Ai1300P PCIE5)";
                                            break;
                                    }
                                    if (DataCenter._PSU != null && DataCenter._PSU._UC_Dashboard_Page != null)
                                    {
                                        DataCenter._PSU._UC_Dashboard_Page.UpdateTextContent();
                                    }
                                }
                            }
                            catch
                            {
                                try
                                {
                                    if (_index != -1)
                                    {
                                        ResourceDictionary _res_Style = new ResourceDictionary();
                                        _res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                        DataCenter._PSU.Resources.MergedDictionaries[_index] = _res_Style;
                                        DataCenter._PSU.iSystemDefaultLangID = 1033;
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }

                            _index = -1;
                            try
                            {
                                _index = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.UC_ComponentName))));
                                if (_index != -1)
                                {
                                    ResourceDictionary res_Style = new ResourceDictionary();
                                    res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                    DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                                }
                            }
                            catch
                            {
                                try
                                {
                                    if (_index != -1)
                                    {
                                        ResourceDictionary res_Style = new ResourceDictionary();
                                        res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                        DataCenter._PSU.Resources.MergedDictionaries[_index] = res_Style;
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }

                        // The plain wizard gets the same Langs and Custom swaps, each with its
                        // 1033 fallback.
                        if (DataCenter._UC_CoolingWizard != null)
                        {
                            int _index = -1;
                            try
                            {
                                _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.UC_ComponentName))));
                                if (_index != -1)
                                {
                                    ResourceDictionary _res_Style = new ResourceDictionary();
                                    _res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                    DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = _res_Style;
                                    DataCenter._UC_CoolingWizard.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                                }
                            }
                            catch
                            {
                                try
                                {
                                    if (_index != -1)
                                    {
                                        ResourceDictionary _res_Style = new ResourceDictionary();
                                        _res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                        DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = _res_Style;
                                        DataCenter._UC_CoolingWizard.iSystemDefaultLangID = 1033;
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }

                            _index = -1;
                            try
                            {
                                _index = DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.IndexOf(DataCenter._UC_CoolingWizard.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.UC_ComponentName))));
                                if (_index != -1)
                                {
                                    ResourceDictionary res_Style = new ResourceDictionary();
                                    res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                    DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                                }
                            }
                            catch
                            {
                                try
                                {
                                    if (_index != -1)
                                    {
                                        ResourceDictionary res_Style = new ResourceDictionary();
                                        res_Style.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                        DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                                        DataCenter._UC_CoolingWizard.Resources.MergedDictionaries[_index] = res_Style;
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                    }
                }

                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange, 0, 8) == 0)
                {

                    // The first pass finds arrivals, meaning any HID whose HardwareID is not in
                    // list_CurrentDevice. An arriving known ID is acted on only while no unit is
                    // marked connected. Once one supported unit is taken, later matches in the
                    // same pass are only logged as created.
                    foreach (var diskDrive in DataCenter.PlatformInfo.HIDInfo)
                    {
                        if (DataCenter.list_CurrentDevice.Contains(diskDrive.HardwareID) == false)
                        {
                            if (DataCenter.bUSBConnected == false)
                            {
                                // These are the same five pairs DetectAllUsbDevice tests, so only
                                // a known unit triggers the rebuild below.
                                if ((diskDrive.HardwareID.Contains("VID_0DB0&PID_E749")) ||
                               (diskDrive.HardwareID.Contains("VID_0DB0&PID_56D4")) ||
                               (diskDrive.HardwareID.Contains("VID_0DB0&PID_C9EB")) ||
                               (diskDrive.HardwareID.Contains("VID_0DB0&PID_AA6F")) ||
                               (diskDrive.HardwareID.Contains("VID_0DB0&PID_808C")) )
                                {
                                    Log.RecordLogWriter("USB device change. ");
                                    // DetectAllUsbDevice rebuilds the list and picks a model from
                                    // the first match in the full scan. The checks below then set
                                    // the model again from this arriving ID, so when several units
                                    // are listed, the arriving one decides the family.
                                    // CoolWizardInit runs in between, so the wizard it builds
                                    // follows the scan's model.
                                    DetectAllUsbDevice();
                                    GetMKTName();
                                    CoolWizardInit();

                                    if (diskDrive.HardwareID.Contains("VID_0DB0&PID_E749"))
                                    {
                                        DataCenter.deviceModel = 0;
                                        DataCenter.bUSBConnected = true;
                                        Log.RecordLogWriter("Detect device >> Display UI. Device = 0");
                                    }
                                    else if (diskDrive.HardwareID.Contains("VID_0DB0&PID_56D4"))
                                    {
                                        DataCenter.deviceModel = 1;
                                        DataCenter.bUSBConnected = true;
                                        Log.RecordLogWriter("Detect device >> Display UI. Device = 1");
                                    }
                                    else if (diskDrive.HardwareID.Contains("VID_0DB0&PID_C9EB"))
                                    {
                                        DataCenter.deviceModel = 2;
                                        DataCenter.bUSBConnected = true;
                                        Log.RecordLogWriter("Detect device >> Display UI. Device = 2");
                                    }
                                    else if (diskDrive.HardwareID.Contains("VID_0DB0&PID_AA6F"))
                                    {
                                        DataCenter.deviceModel = 3;
                                        DataCenter.bUSBConnected = true;
                                        Log.RecordLogWriter("Detect device >> Display UI. Device = 3");
                                    }
                                    else if (diskDrive.HardwareID.Contains("VID_0DB0&PID_808C"))
                                    {
                                        DataCenter.deviceModel = 4;
                                        DataCenter.bUSBConnected = true;
                                        Log.RecordLogWriter("Detect device >> Display UI. Device = 4");
                                    }
                                    // Another UI target is told that the page is shown, before the
                                    // view for the family is refreshed or built.
                                    DataCenter.Transfer_ToUI.Invoke("Coreliquid", DataCenter.CMD_Notify_Other_ShowPSU);
                                    if (diskDrive.HardwareID.Contains("VID_0DB0&PID_AA6F") || diskDrive.HardwareID.Contains("VID_0DB0&PID_808C"))
                                    {
                                        // When the window and its dashboard already exist, the
                                        // dashboard is reset to its default page, the page
                                        // visibility is checked again and the device is scanned
                                        // right away. Any exception is logged and the pass
                                        // continues.
                                        if (DataCenter._PSU_PCIE5 != null && DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5 != null)
                                        {
                                            try
                                            {
                                                DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5.SetDashboardPageAsDefault();
                                                DataCenter.bUSBConnected = true;
                                                CheckModuleKey();
                                                DataCenter._PSU_PCIE5.ScanDev();
                                                Log.RecordLogWriter("Transfer_Command : Detect device >> Display PSU UI.");
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.RecordLogWriter(ex.ToString(), true);
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                Log.RecordLogWriter("Transfer_Command CMD_USB_DeviceChange BeginInvoke.");
                                                // WPF controls must be created on the thread that
                                                // owns the dispatcher, so creation is queued with
                                                // BeginInvoke. The call returns at once, so
                                                // ChangeSupport below can run before the window
                                                // exists. The surrounding try covers only the
                                                // queuing, not the work inside the lambda.
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    // The queued work resets DataCenter.DisplayName to
                                                    // the default text when it creates the window, as
                                                    // MapToContent does.
                                                    DataCenter._PSU_PCIE5 = new UC_PSUMainWindow_PCIE5();
                                                    if (DataCenter._PSU_PCIE5 != null)
                                                    {
                                                        DataCenter.DisplayName = new string[1] { "Power Supply Unit" };
                                                        try
                                                        {
                                                            var _strName = "Power Supply Unit";
                                                            if (_strName != string.Empty && _strName != "")
                                                            {
                                                                DataCenter.DisplayName[0] = _strName;
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            Log.RecordLogWriter(ex.ToString(), true);
                                                        }
                                                    }
                                                    // The flag is set right before CheckModuleKey inside
                                                    // the queued work, so that check reads true no
                                                    // matter what ran between queuing and execution.
                                                    DataCenter.bUSBConnected = true;
                                                    CheckModuleKey();
                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.RecordLogWriter("Transfer_Command CMD_USB_DeviceChange Exception: " + ex.ToString(), true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (DataCenter._PSU != null && DataCenter._PSU._UC_Dashboard_Page != null)
                                        {
                                            try
                                            {
                                                DataCenter._PSU._UC_Dashboard_Page.SetDashboardPageAsDefault();
                                                DataCenter.bUSBConnected = true;
                                                CheckModuleKey();
                                                DataCenter._PSU.ScanDev();
                                                Log.RecordLogWriter("Transfer_Command : Detect device >> Display PSU UI.");
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.RecordLogWriter(ex.ToString(), true);
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                Log.RecordLogWriter("Transfer_Command CMD_USB_DeviceChange BeginInvoke.");
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    DataCenter._PSU = new UC_PSUMainWindow();
                                                    if (DataCenter._PSU != null)
                                                    {
                                                        DataCenter.DisplayName = new string[1] { "Power Supply Unit" };
                                                        try
                                                        {
                                                            var _strName = "Power Supply Unit";
                                                            if (_strName != string.Empty && _strName != "")
                                                            {
                                                                DataCenter.DisplayName[0] = _strName;
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            Log.RecordLogWriter(ex.ToString(), true);
                                                        }
                                                    }
                                                    DataCenter.bUSBConnected = true;
                                                    CheckModuleKey();
                                                }));
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.RecordLogWriter("Transfer_Command CMD_USB_DeviceChange Exception: " + ex.ToString(), true);
                                            }
                                        }
                                    }
                                    // ChangeSupport uses the deviceModel just set from the
                                    // arriving ID. That model picks which wizard's monitor thread
                                    // is restarted and which panel is reported as supported.
                                    ChangeSupport();
                                }

                            }
                            // This is logged for every arriving ID, whether or not it matched a
                            // known unit.
                            Log.RecordLogWriter("Transfer_Command : USB create: " + diskDrive.HardwareID);
                        }
                    }

                    // The second pass finds removals. A recorded ID counts as gone when it
                    // contains none of the current HardwareIDs. Because the list holds IDs only up
                    // to the first match, only those entries can be seen as removed.
                    for (int i = 0; i < DataCenter.list_CurrentDevice.Count; i++)
                    {
                        if (!DataCenter.PlatformInfo.HIDInfo.Any(a => DataCenter.list_CurrentDevice[i].Contains(a.HardwareID)))
                        {
                            //PSU Remove
                            string sDeviceMacth = DataCenter.list_CurrentDevice[i];
                            // This cuts the recorded ID down to its VID/PID pair. For
                            // HID\VID_0DB0&PID_E749&MI_00\7&abc, the text after the backslash is
                            // VID_0DB0&PID_E749&MI_00\7&abc. Searching for & from index 9 skips
                            // the one at index 8 and cuts at index 17, which leaves
                            // VID_0DB0&PID_E749. The backslash cut handles a pair followed
                            // directly by \, as in ...PID_E749\7&abc.
                            int j = sDeviceMacth.IndexOf(@"\VID");

                            // An ID without \VID is compared exactly as recorded, so it matches
                            // only when the whole string is a known pair.
                            if (j > -1)
                            {
                                sDeviceMacth = sDeviceMacth.Remove(0, j + 1);
                                sDeviceMacth = sDeviceMacth.Trim('"');

                                j = sDeviceMacth.IndexOf("&", 9);
                                if (j > -1)
                                {
                                    sDeviceMacth = sDeviceMacth.Remove(j);
                                }

                                j = sDeviceMacth.IndexOf(@"\", 9);
                                if (j > -1)
                                {
                                    sDeviceMacth = sDeviceMacth.Remove(j);
                                }
                            }
                            // The comparison is exact. Any text still left after both cuts makes
                            // the entry count as an unrelated device.
                            if (sDeviceMacth == "VID_0DB0&PID_E749" ||
                                sDeviceMacth == "VID_0DB0&PID_56D4" ||
                                sDeviceMacth == "VID_0DB0&PID_C9EB" ||
                                sDeviceMacth == "VID_0DB0&PID_808C" ||
                                sDeviceMacth == "VID_0DB0&PID_AA6F")
                            {
                                // The model is set from the removed ID first, so the timer block
                                // below and ChangeNotSupport act on that unit's family.
                                if (sDeviceMacth == "VID_0DB0&PID_E749")
                                {
                                    DataCenter.deviceModel = 0;
                                }
                                else if (sDeviceMacth == "VID_0DB0&PID_56D4")
                                {
                                    DataCenter.deviceModel = 1;
                                }
                                else if (sDeviceMacth == "VID_0DB0&PID_C9EB")
                                {
                                    DataCenter.deviceModel = 2;
                                }
                                else if (sDeviceMacth == "VID_0DB0&PID_AA6F")
                                {
                                    DataCenter.deviceModel = 3;
                                }
                                else if (sDeviceMacth == "VID_0DB0&PID_808C")
                                {
                                    DataCenter.deviceModel = 4;
                                }
                                // Stopping the profile, save-CSV and AppTimer timers ends the
                                // window's periodic work for the unit that is gone. Each timer is
                                // skipped when it or its owner is null.
                                if (sDeviceMacth == "VID_0DB0&PID_808C" || sDeviceMacth == "VID_0DB0&PID_AA6F")
                                {
                                    if (DataCenter._PSU_PCIE5 != null)
                                    {
                                        if (DataCenter._PSU_PCIE5._timerProfile != null)
                                        {
                                            DataCenter._PSU_PCIE5._timerProfile.Stop();
                                        }
                                    }
                                    if (DataCenter._PSU_PCIE5 != null)
                                    {
                                        if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5 != null)
                                        {
                                            if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5._saveCSV_timer != null)
                                            {
                                                DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5._saveCSV_timer.Stop();
                                            }
                                        }
                                    }

                                    if (DataCenter._PSU_PCIE5 != null)
                                    {
                                        if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5 != null)
                                        {
                                            if (DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5.AppTimer != null)
                                            {
                                                DataCenter._PSU_PCIE5._UC_Dashboard_Page_PCIE5.AppTimer.Stop();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (DataCenter._PSU != null)
                                    {
                                        if (DataCenter._PSU._timerProfile != null)
                                        {
                                            DataCenter._PSU._timerProfile.Stop();
                                        }
                                    }
                                    if (DataCenter._PSU != null)
                                    {
                                        if (DataCenter._PSU._UC_Dashboard_Page != null)
                                        {
                                            if (DataCenter._PSU._UC_Dashboard_Page._saveCSV_timer != null)
                                            {
                                                DataCenter._PSU._UC_Dashboard_Page._saveCSV_timer.Stop();
                                            }
                                        }
                                    }

                                    if (DataCenter._PSU != null)
                                    {
                                        if (DataCenter._PSU._UC_Dashboard_Page != null)
                                        {
                                            if (DataCenter._PSU._UC_Dashboard_Page.AppTimer != null)
                                            {
                                                DataCenter._PSU._UC_Dashboard_Page.AppTimer.Stop();
                                            }
                                        }
                                    }
                                }

                                // The flag is cleared before CheckModuleKey, which therefore hides
                                // the page without reading the registry.
                                DataCenter.bUSBConnected = false;
                                ChangeNotSupport();

                                CheckModuleKey();
                                // The other UI target is told that the page is hidden, matching
                                // the show message sent on arrival.
                                DataCenter.Transfer_ToUI.Invoke("Coreliquid", DataCenter.CMD_Notify_Other_HidePSU);
                                // The model is reset to 99 last, after ChangeNotSupport has used
                                // the old model to choose the wizard family.
                                DataCenter.deviceModel = 99;
                                Log.RecordLogWriter("Transfer_Command: No device detected PSU >> Hide UI.");
                            }
                            // This is logged for every removed entry, matched or not, and shows
                            // the cut-down text.
                            Log.RecordLogWriter("USB delete: " + sDeviceMacth);
                        }
                    }
                    // Rebuilding the list makes the next device-change event compare against the
                    // current HID set. The rebuild also sets deviceModel and bUSBConnected from
                    // this scan.
                    DetectAllUsbDevice();

                    // Only models 0–2 read the name again and poll ByModule here. Models 3 and 4
                    // send nothing from this step. The poll blocks for up to 50 × 50 ms, about 2.5
                    // seconds. A final -1 hides the page, 1 shows it, and any other value sends no
                    // message.
                    if (DataCenter.deviceModel >= 0 && DataCenter.deviceModel < 3)
                    {
                        GetMKTName();
                        int _iByModule = 0;
                        if (C_Registry.GetKeyValue(@"Component\Power Supply Unit", "Version").Contains("1."))
                        {
                            for (int i = 0; i < 50; i++)
                            {
                                _iByModule = C_Registry.GetKeyIntValue(@"Component\Power Supply Unit", "ByModule");
                                if (_iByModule == -1)
                                {
                                    Thread.Sleep(50);
                                }
                                else
                                {
                                    Log.RecordLogWriter("Display PSU count: " + i.ToString());
                                    break;
                                }
                            }
                            if (_iByModule == -1)
                            {
                                Log.RecordLogWriter("No Display PSU because ByModule = -1");
                                Log.RecordLogWriter("Transfer_Command Hidden PSU");
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PSU);
                            }
                            else if (_iByModule == 1)
                            {
                                Log.RecordLogWriter("Transfer_Command Show PSU");
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PSU);
                            }
                        }
                    }
                    Log.RecordLogWriter("PluginClass Transfer_Command end");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_PSU_AlertPop, 0, 8) == 0)
                {
                    try
                    {
                        // BeginInvoke queues the work and returns, so this try catches only a
                        // failure to queue, such as a null Application.Current. Errors inside the
                        // lambda are not logged here.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Log.RecordLogWriter("[Debug] Recive PSU alert event : start");
                            // Shown only when _PSU_PCIE5 exists; the alert applies only to the PCIE5
                            // dashboard.
                            if (DataCenter._PSU_PCIE5 != null)
                                DataCenter._PSU_PCIE5.WarnningDTMaskCanvas.Visibility = Visibility.Visible;
                            Log.RecordLogWriter("[Debug] Recive PSU alert event : end");
                        }));
                    }
                    catch (Exception ex)
                    {
                        Log.RecordLogWriter("[Debug] Transfer Command alert Exception : " +  ex.ToString());
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_ReleaseAllModule, 0, 8) == 0)
                {
                    Log.RecordLogWriter("UC PSU Release");
                    // This runs the same Release the host can call directly, so the theme removal
                    // and the teardown of the current family both happen here.
                    Release();
                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Stores the host callback used for every show and hide message. MainEntry, MapToContent,
        /// CheckModuleKey and Transfer_Command call it without a null check, so the host must
        /// supply it before any of them run.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Answers the host's text requests. It loads the language dictionary if needed, maps the
        /// host's title key to Str_lb_PSU, and returns the dictionary text when the key exists and
        /// the value is non-empty. Every other case returns the fixed default name, including a
        /// null or empty ResourceName, a missing key or a value that is not a string.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            Title_Content_MultiLang();

            if (!string.IsNullOrEmpty(ResourceName))
            {
                if (DataCenter.res_PSULangDictionary != null)
                {
                    if (ResourceName == "T_Power Supply Unit_Utility_Title")
                    {
                        ResourceName = "Str_lb_PSU";
                    }
                    try
                    {
                        // The method starts from the default, so any path that finds no usable
                        // text ends with the same name.
                        var _strName = "Power Supply Unit";
                        if (DataCenter.res_PSULangDictionary.Contains(ResourceName))
                        {
                            // A value that is not a string throws InvalidCastException on this
                            // cast. The empty catch absorbs it, and the default is returned after
                            // it.
                            _strName = (string)DataCenter.res_PSULangDictionary[ResourceName];

                            if (!string.IsNullOrEmpty(_strName))
                            {
                                return _strName;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                    return "Power Supply Unit";
                }
                else
                {
                    // Without a dictionary, the title and description keys get fixed texts and
                    // every other key gets the default name.
                    if (ResourceName == "T_Power Supply Unit_Utility_Title")
                    {
                        return "Power Supply Unit";
                    }
                    else if (ResourceName == "T_Power Supply Unit_Utility_Desc")
                    {
                        return "Power Supply Unit management";
                    }
                    Log.RecordLogWriter("return : Power Supply Unit");
                    return "Power Supply Unit";
                }
            }
            return "Power Supply Unit";
        }

        /// <summary>
        /// Loads DataCenter.res_PSULangDictionary from Langs/{LCID}.xaml, but only when the field
        /// is null. Later calls reuse the dictionary until something clears it, as the
        /// language-change command does. The object is assigned before Source is set, so when the
        /// LCID file fails to load, the catch reuses that same object for Langs/1033.xaml. If that
        /// load also fails, the field keeps the object whose load failed.
        /// </summary>
        public void Title_Content_MultiLang()
        {
            if (DataCenter.res_PSULangDictionary == null)
            {
                try
                {
                    DataCenter.res_PSULangDictionary = new ResourceDictionary();
                    DataCenter.res_PSULangDictionary.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                    Log.RecordLogWriter("Title_Content_MultiLang res_PSULangDictionary");
                }
                catch
                {
                    try
                    {
                        // Source is set on the object created above, because the exception left
                        // the field non-null.
                        DataCenter.res_PSULangDictionary.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                        Log.RecordLogWriter("Title_Content_MultiLang res_PSULangDictionary 1033");
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Reads one value from the given hive, opened in the given registry view. The 32-bit view
        /// is the default, so on a 64-bit system the lookup goes to the 32-bit view unless
        /// Registry64 is passed. Returns null when the subkey is missing, when GetValue finds no
        /// such value name, and when any step throws.
        /// </summary>
        public static object RegistryReadValue(Microsoft.Win32.RegistryHive hKey, string sRegPath, string sValueName,
                                           Microsoft.Win32.RegistryView hKeyView = Microsoft.Win32.RegistryView.Registry32)
        {
            try
            {
                Microsoft.Win32.RegistryKey hKeyPELRAVEL = Microsoft.Win32.RegistryKey.OpenBaseKey(hKey, hKeyView);
                hKeyPELRAVEL = hKeyPELRAVEL.OpenSubKey(sRegPath, false);
                // A missing subkey returns null before GetValue is tried.
                if (hKeyPELRAVEL is null)
                {
                    return null;
                }
                return hKeyPELRAVEL.GetValue(sValueName);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region IPlugin_UI_SetData

        /// <summary>
        /// Stores the cooling-wizard host callback and returns the same delegate. ApplyProfile
        /// calls it without a null check. ChangeSupport and ChangeNotSupport check it first and log
        /// when it is missing.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ToModule(CoolingWizardHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToModule = FeedBackHandler;

            return DataCenter.Transfer_ToModule;
        }

        /// <summary>
        /// Serves named requests from the cooling-wizard host. Each case checks deviceModel against
        /// 99 and picks the _PCIE5 or plain wizard with the usual &gt;= 3 test. ExportProfile
        /// returns the JSON text and SupportStatus returns the panel info. Every other path,
        /// unknown names included, returns "OK".
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ModuleData(string HandlerName, object HandlerData)
        {
            switch (HandlerName)
            {
                case "ChangeProfile":
                    // HandlerData goes through Convert.ToInt32, so null gives 0 and the text "2"
                    // gives 2. Text that is not a number throws FormatException, which the catch
                    // below logs. The new index is stored in iCurIndex before any check, so later
                    // Import and Export calls use it even if this change fails.
                    if (DataCenter.deviceModel != 99)
                    {
                        if (DataCenter.deviceModel >= 3)
                        {
                            try
                            {
                                DataCenter.iCurIndex = Convert.ToInt32(HandlerData);

                                Log.RecordCWLogWriter("[Notify] Change profile as " + DataCenter.iCurIndex);

                                if (DataCenter._UC_CoolingWizard_PCIE5 != null &&
                                    DataCenter._UC_CoolingWizard_PCIE5._profileCWObj != null &&
                                    DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj != null &&
                                    DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData != null)
                                {
                                    // currentObj.index is set before the range test, so an
                                    // out-of-range index still reaches currentObj before the reset
                                    // to defaults.
                                    DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj.index = DataCenter.iCurIndex;

                                    // Both an empty dictionary and a count not above the index trigger
                                    // a reset to defaults.
                                    if (DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData.Count > 0 &&
                                       DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData.Count > DataCenter.iCurIndex)
                                    {
                                        // ElementAt picks by enumeration position: index 2 of a
                                        // three-entry dictionary takes the third entry, and its
                                        // mode and fanDuty are then copied into currentObj. A
                                        // negative index passes both count tests, makes ElementAt
                                        // throw, and is logged by the catch.
                                        var _objRefer = DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex);
                                        DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj.index = DataCenter.iCurIndex;
                                        DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj.mode = DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData[_objRefer.Key].mode;
                                        DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj.fanDuty = DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData[_objRefer.Key].fanDuty;

                                        // These run only after mode and fanDuty have been copied,
                                        // so the UI refresh, the sync and the fan send all see the
                                        // selected profile's values.
                                        DataCenter._UC_CoolingWizard_PCIE5.UpdateUI();
                                        DataCenter._UC_CoolingWizard_PCIE5.SyncProfileToCurrentObj();
                                        DataCenter._UC_CoolingWizard_PCIE5.SendFanSetting();
                                        Log.RecordCWLogWriter("[ChangeProfile] Change profile success.");
                                    }
                                    else
                                    {
                                        Log.RecordCWLogWriter("[ChangeProfile] The count of profileObj is less then current index. Need to reinit obj.");
                                        // For example, iCurIndex 3 with entries 0–2 stored takes
                                        // this path.
                                        DataCenter._UC_CoolingWizard_PCIE5.SetProfileObjAsDefault();
                                    }
                                }
                                else
                                {
                                    Log.RecordCWLogWriter("[ChangeProfile] Update setting fail. Object reference not set to an instance of an object.", true);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.RecordCWLogWriter("[ChangeProfile] Update setting fail and Exception: " + ex.ToString(), true);
                            }
                        }
                        else
                        {
                            try
                            {
                                // Models 0–2 follow the same steps with the plain wizard,
                                // including the early store of iCurIndex.
                                DataCenter.iCurIndex = Convert.ToInt32(HandlerData);

                                Log.RecordCWLogWriter("[Notify] Change profile as " + DataCenter.iCurIndex);

                                if (DataCenter._UC_CoolingWizard != null &&
                                    DataCenter._UC_CoolingWizard._profileCWObj != null &&
                                    DataCenter._UC_CoolingWizard._profileCWObj.currentObj != null &&
                                    DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData != null)
                                {
                                    DataCenter._UC_CoolingWizard._profileCWObj.currentObj.index = DataCenter.iCurIndex;

                                    if (DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData.Count > 0 &&
                                            DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData.Count > DataCenter.iCurIndex)
                                    {
                                        var _objRefer = DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex);
                                        DataCenter._UC_CoolingWizard._profileCWObj.currentObj.index = DataCenter.iCurIndex;
                                        DataCenter._UC_CoolingWizard._profileCWObj.currentObj.mode = DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData[_objRefer.Key].mode;
                                        DataCenter._UC_CoolingWizard._profileCWObj.currentObj.fanDuty = DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData[_objRefer.Key].fanDuty;

                                        DataCenter._UC_CoolingWizard.UpdateUI();
                                        DataCenter._UC_CoolingWizard.SyncProfileToCurrentObj();
                                        DataCenter._UC_CoolingWizard.SendFanSetting();
                                        Log.RecordCWLogWriter("[ChangeProfile] Change profile success.");
                                    }
                                    else
                                    {
                                        Log.RecordCWLogWriter("[ChangeProfile] The count of profileObj is less then current index. Need to reinit obj.");
                                        DataCenter._UC_CoolingWizard.SetProfileObjAsDefault();
                                    }
                                }
                                else
                                {
                                    Log.RecordCWLogWriter("[ChangeProfile] Update setting fail. Object reference not set to an instance of an object.", true);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.RecordCWLogWriter("[ChangeProfile] Update setting fail and exception : " + ex.ToString(), true);
                            }
                        }
                    }
                    break;

                case "ImportProfile":
                    // A deviceModel of 99 also lands in this branch, because 99 >= 3. The inner !=
                    // 99 check then stops the import after the attempt has been logged.
                    if (DataCenter.deviceModel >= 3)
                    {
                        // Convert.ToString turns a null HandlerData into an empty string, which
                        // the IsNullOrEmpty test rejects, leading to the failure log.
                        string _str = Convert.ToString(HandlerData);

                        Log.RecordCWLogWriter("[Notify] Import profile: " + _str);
                        if (!string.IsNullOrEmpty(_str) &&
                            DataCenter._UC_CoolingWizard_PCIE5 != null &&
                            DataCenter._UC_CoolingWizard_PCIE5._profileCWObj != null &&
                            DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData != null)
                        {
                            if (DataCenter.deviceModel != 99)
                            {
                                // This uses the stored iCurIndex. An index outside the dictionary
                                // gives a default entry.
                                var _objRefer = DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData.ElementAtOrDefault(DataCenter.iCurIndex);
                                try
                                {
                                    CurrentObj _objTemp = new CurrentObj();
                                    // The text must be JSON for CurrentObj. Only mode and fanDuty
                                    // are taken from it, so currentObj.index and the stored
                                    // profiles stay unchanged and nothing is sent to the device
                                    // here. A parse error is logged with its message and leaves
                                    // currentObj as it was.
                                    _objTemp = JsonClass.JavaScriptDeserialize<CurrentObj>(_str);

                                    DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj.mode = _objTemp.mode;
                                    DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj.fanDuty = _objTemp.fanDuty;


                                    DataCenter._UC_CoolingWizard_PCIE5.UpdateUI();
                                    Log.RecordCWLogWriter("[Import] Import profile success.");

                                    // This runs after UpdateUI, so it checks the imported values
                                    // as they are now shown.
                                    DataCenter._UC_CoolingWizard_PCIE5.CheckSettingToShowMessage();
                                }
                                catch (Exception ex)
                                {
                                    Log.RecordCWLogWriter("[Notify] Import profile fail. " + ex.Message, true);
                                }
                            }
                        }
                        else
                        {
                            Log.RecordCWLogWriter("[Import] Import profile fail. Object reference not set to an instance of an object.", true);
                        }
                    }
                    else
                    {
                        string _str = Convert.ToString(HandlerData);

                        Log.RecordCWLogWriter("[Notify] Import profile: " + _str);
                        if (!string.IsNullOrEmpty(_str) &&
                            DataCenter._UC_CoolingWizard != null &&
                            DataCenter._UC_CoolingWizard._profileCWObj != null &&
                            DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData != null)
                        {
                            if (DataCenter.deviceModel != 99)
                            {
                                var _objRefer = DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData.ElementAtOrDefault(DataCenter.iCurIndex);
                                try
                                {
                                    CurrentObj _objTemp = new CurrentObj();
                                    _objTemp = JsonClass.JavaScriptDeserialize<CurrentObj>(_str);
                                    DataCenter._UC_CoolingWizard._profileCWObj.currentObj.mode = _objTemp.mode;
                                    DataCenter._UC_CoolingWizard._profileCWObj.currentObj.fanDuty = _objTemp.fanDuty;
                                    DataCenter._UC_CoolingWizard.UpdateUI();
                                    Log.RecordCWLogWriter("[Import] Import profile success.");
                                    DataCenter._UC_CoolingWizard.CheckSettingToShowMessage();
                                }
                                catch (Exception ex)
                                {
                                    Log.RecordCWLogWriter("[Notify] Import profile fail. " + ex.Message, true);
                                }
                            }
                        }
                        else
                        {
                            Log.RecordCWLogWriter("[Import] Import profile fail. Object reference not set to an instance of an object.", true);
                        }
                    }
                    break;

                case "ExportProfile":
                    // Serializes the profile at iCurIndex to JSON, stores it in
                    // DataCenter.ProfileData and returns it. When the model is 99 or the index is
                    // past the end, nothing is serialized, and the call returns whatever
                    // ProfileData already held, possibly an earlier export.
                    if (DataCenter.deviceModel != 99)
                    {

                        if (DataCenter.deviceModel >= 3)
                        {
                            Log.RecordCWLogWriter("[Notify] Export profile.");
                            if (DataCenter._UC_CoolingWizard_PCIE5 != null && DataCenter._UC_CoolingWizard_PCIE5._profileCWObj != null && DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData.Count > DataCenter.iCurIndex)
                            {
                                // With iCurIndex 1 and three stored profiles, the second entry's
                                // ProfileData object is serialized.
                                var _objRefer = DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex);

                                string strObj = JsonClass.JavaScriptSerialize<ProfileData>(DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.dic_profileData[_objRefer.Key]);
                                DataCenter.ProfileData = strObj;
                                Log.RecordCWLogWriter("[Export] Export profile: " + strObj);
                            }
                            else
                            {
                                Log.RecordCWLogWriter("[Export] Export profile fail. Object reference not set to an instance of an object.", true);
                            }
                        }
                        else
                        {
                            Log.RecordCWLogWriter("[Notify] Export profile.");
                            if (DataCenter._UC_CoolingWizard != null && DataCenter._UC_CoolingWizard._profileCWObj != null && DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData.Count > DataCenter.iCurIndex)
                            {
                                var _objRefer = DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex);

                                string strObj = JsonClass.JavaScriptSerialize<ProfileData>(DataCenter._UC_CoolingWizard._profileCWObj.dic_profileData[_objRefer.Key]);
                                DataCenter.ProfileData = strObj;
                                Log.RecordCWLogWriter("[Export] Export profile: " + strObj);
                            }
                            else
                            {
                                Log.RecordCWLogWriter("[Export] Export profile fail. Object reference not set to an instance of an object.", true);
                            }
                        }
                    }
                    Log.RecordCWLogWriter("[Notify] Export profile.");
                    return DataCenter.ProfileData;

                case "DefaultProfile":
                    // Sets only currentObj, to mode 1 and fanDuty 50, and refreshes the UI. The
                    // stored profiles are left alone and no setting is sent, so the device changes
                    // only on a later ApplyProfile or ChangeProfile.
                    if (DataCenter.deviceModel != 99)
                    {
                        if (DataCenter.deviceModel >= 3)
                        {
                            Log.RecordCWLogWriter("[Notify] Set profile as default.");
                            if (DataCenter._UC_CoolingWizard_PCIE5 != null &&
                                DataCenter._UC_CoolingWizard_PCIE5._profileCWObj != null &&
                                DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj != null)
                            {
                                DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj.mode = 1;//PELRAVEL
                                DataCenter._UC_CoolingWizard_PCIE5._profileCWObj.currentObj.fanDuty = 50;
                                DataCenter._UC_CoolingWizard_PCIE5.UpdateUI();
                                Log.RecordCWLogWriter("Set current UI as default.");
                            }
                            else
                            {
                                Log.RecordCWLogWriter("[DefaultProfile] Update setting fail. Object reference not set to an instance of an object.", true);
                            }
                        }
                        else
                        {
                            Log.RecordCWLogWriter("[Notify] Set profile as default.");
                            if (DataCenter._UC_CoolingWizard != null &&
                                DataCenter._UC_CoolingWizard._profileCWObj != null &&
                                DataCenter._UC_CoolingWizard._profileCWObj.currentObj != null)
                            {
                                DataCenter._UC_CoolingWizard._profileCWObj.currentObj.mode = 1;//PELRAVEL
                                DataCenter._UC_CoolingWizard._profileCWObj.currentObj.fanDuty = 50;
                                DataCenter._UC_CoolingWizard.UpdateUI();
                                Log.RecordCWLogWriter("Set current UI as default.");
                            }
                            else
                            {
                                Log.RecordCWLogWriter("[DefaultProfile] Update setting fail. Object reference not set to an instance of an object.", true);
                            }
                        }
                    }
                    break;

                case "ApplyProfile":
                    // SendFanSetting is queued on the UI dispatcher, and GetProfileObj is queued
                    // after the send. When this runs on the UI thread, both run only after the
                    // method returns, in the order they were queued.
                    if (DataCenter.deviceModel != 99)
                    {
                        if (DataCenter.deviceModel >= 3)
                        {
                            Log.RecordCWLogWriter("[Notify] Apply profile setting.");
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                                {
                                    DataCenter._UC_CoolingWizard_PCIE5.SendFanSetting();
                                }
                            }));

                            if (DataCenter._UC_CoolingWizard_PCIE5 != null && DataCenter._UC_CoolingWizard_PCIE5._profileCWObj != null)
                            {
                                // The whole Profile_CW_Obj is serialized, not just the current
                                // profile. Array.Resize keeps the first two bytes of
                                // CMD_SetProfile as its header and grows or shrinks the field to
                                // fit the UTF-8 JSON after them. With 120 bytes of JSON, the
                                // command becomes 122 bytes, with the JSON at offsets 2 to 121.
                                string _strObj = JsonClass.JavaScriptSerialize<Profile_CW_Obj>(DataCenter._UC_CoolingWizard_PCIE5._profileCWObj);
                                byte[] _bSset = Encoding.UTF8.GetBytes(_strObj);
                                Array.Resize(ref DataCenter.CMD_SetProfile, 2 + _bSset.Length);
                                Array.Copy(_bSset, 0, DataCenter.CMD_SetProfile, 2, _bSset.Length);
                                // The reply from the service is not read.
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetProfile);

                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._UC_CoolingWizard_PCIE5.GetProfileObj();
                                }));

                                // Sends AlertNotSaveStatus to the wizard host with ComponentName
                                // followed by ;0. The callback stored by Transfer_ToModule must
                                // already be set, because it is called without a null check.
                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
                            }
                            else
                            {
                                Log.RecordCWLogWriter("[ApplyProfile] Set profile fail. Object reference not set to an instance of an object.", true);
                            }
                        }
                        else if (DataCenter.deviceModel != 99)
                        {
                            Log.RecordCWLogWriter("[Notify] Apply profile setting.");
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (DataCenter._UC_CoolingWizard != null)
                                {
                                    DataCenter._UC_CoolingWizard.SendFanSetting();
                                }
                            }));

                            if (DataCenter._UC_CoolingWizard != null && DataCenter._UC_CoolingWizard._profileCWObj != null)
                            {
                                string _strObj = JsonClass.JavaScriptSerialize<Profile_CW_Obj>(DataCenter._UC_CoolingWizard._profileCWObj);
                                byte[] _bSset = Encoding.UTF8.GetBytes(_strObj);
                                Array.Resize(ref DataCenter.CMD_SetProfile, 2 + _bSset.Length);
                                Array.Copy(_bSset, 0, DataCenter.CMD_SetProfile, 2, _bSset.Length);
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetProfile);

                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._UC_CoolingWizard.GetProfileObj();
                                }));

                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
                            }
                            else
                            {
                                Log.RecordCWLogWriter("[ApplyProfile] Set profile fail. Object reference not set to an instance of an object.", true);
                            }
                        }
                    }
                    break;

                case "SupportStatus":
                    // Returns the wizard's panel info with IsSupport taken from bUSBConnected. A
                    // missing wizard is created on the calling thread and reported as not
                    // supported. With model 99 no panel info is returned, and the caller receives
                    // "OK".
                    if (DataCenter.deviceModel != 99)
                    {
                        if (DataCenter.deviceModel >= 3)
                        {
                            if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                            {
                                DataCenter._UC_CoolingWizard_PCIE5._PanelInfo.IsSupport = DataCenter.bUSBConnected;
                            }
                            else
                            {
                                // When the wizard is null, one is created so that unsupported can
                                // still be reported.
                                DataCenter._UC_CoolingWizard_PCIE5 = new UC_CoolingWizard_PCIE5();
                                DataCenter._UC_CoolingWizard_PCIE5._PanelInfo.IsSupport = false;
                            }
                            return DataCenter._UC_CoolingWizard_PCIE5._PanelInfo;
                        }
                        else
                        {
                            if (DataCenter._UC_CoolingWizard != null)
                            {
                                DataCenter._UC_CoolingWizard._PanelInfo.IsSupport = DataCenter.bUSBConnected;
                            }
                            else
                            {
                                DataCenter._UC_CoolingWizard = new UC_CoolingWizard();
                                DataCenter._UC_CoolingWizard._PanelInfo.IsSupport = false;
                            }
                            return DataCenter._UC_CoolingWizard._PanelInfo;
                        }
                    }
                    break;
            }
            return "OK";
        }

        /// <summary>
        /// Returns the wizard for the current family. deviceModel 99 counts as &gt;= 3, so with no
        /// device the PCIE5 field is returned, which is null until something creates it.
        /// </summary>
        UserControl IPlugin_UI_CoolingWizard.RetCoolingPage()
        {
            if (DataCenter.deviceModel >= 3)
            {
                return DataCenter._UC_CoolingWizard_PCIE5;
            }
            else
            {
                return DataCenter._UC_CoolingWizard;
            }
        }

        void IPlugin_UI_CoolingWizard.IntegratedContent(string ComponentName, int iIndex, UserControl CanvasContent)
        {
        }

        /// <summary>
        /// Marks the current family's wizard as unsupported after a unit is removed. The wizard is
        /// created if missing. The rest runs on that control's own dispatcher, because its
        /// properties may only be changed on the thread that owns it. The queued work sets
        /// IsSupport to false, puts the panel info in Tag, aborts the monitor thread and, when a
        /// callback is set, reports SupportStatus to the wizard host.
        /// </summary>
        private void ChangeNotSupport()
        {
            if (DataCenter.deviceModel >= 3)
            {
                if (DataCenter._UC_CoolingWizard_PCIE5 == null)
                {
                    // A wizard created here belongs to the calling thread, so its Dispatcher is
                    // that thread's dispatcher.
                    DataCenter._UC_CoolingWizard_PCIE5 = new UC_CoolingWizard_PCIE5();
                }

                DataCenter._UC_CoolingWizard_PCIE5.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Log.RecordCWLogWriter("Notify Cooling Wizard hide PSU module.");
                    DataCenter._UC_CoolingWizard_PCIE5._PanelInfo.IsSupport = false;
                    // Tag carries the same panel info object that the SupportStatus message sends.
                    DataCenter._UC_CoolingWizard_PCIE5.Tag = DataCenter._UC_CoolingWizard_PCIE5._PanelInfo;
                    if (DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor != null)
                    {
                        DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.Abort();
                    }

                    if (DataCenter.Transfer_ToModule != null)
                    {
                        // The host receives the panel info object itself, the same one that is now
                        // in Tag.
                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "SupportStatus", DataCenter._UC_CoolingWizard_PCIE5._PanelInfo);
                        Log.RecordCWLogWriter("Transfer message success. >> Not support PSU and Refresh UI.");
                    }
                    else
                    {
                        Log.RecordCWLogWriter("Transfer message fail. Transfer_ToModule is null.", true);
                    }
                }));
            }
            else
            {
                if (DataCenter._UC_CoolingWizard == null)
                {
                    DataCenter._UC_CoolingWizard = new UC_CoolingWizard();
                }

                DataCenter._UC_CoolingWizard.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Log.RecordCWLogWriter("Notify Cooling Wizard hide PSU module.");
                    DataCenter._UC_CoolingWizard._PanelInfo.IsSupport = false;
                    DataCenter._UC_CoolingWizard.Tag = DataCenter._UC_CoolingWizard._PanelInfo;
                    if (DataCenter._UC_CoolingWizard.Thread_Monitor != null)
                    {
                        DataCenter._UC_CoolingWizard.Thread_Monitor.Abort();
                    }

                    if (DataCenter.Transfer_ToModule != null)
                    {
                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "SupportStatus", DataCenter._UC_CoolingWizard._PanelInfo);
                        Log.RecordCWLogWriter("Transfer message success. >> Not support PSU and Refresh UI.");
                    }
                    else
                    {
                        Log.RecordCWLogWriter("Transfer message fail. Transfer_ToModule is null.", true);
                    }
                }));
            }
        }

        /// <summary>
        /// Does the reverse of ChangeNotSupport for an arriving unit. The monitor thread is
        /// restarted at once on the calling thread. The panel update and the SupportStatus report
        /// are queued on the wizard's dispatcher, so the thread can be running before the host
        /// hears of the change.
        /// </summary>
        private void ChangeSupport()
        {
            if (DataCenter.deviceModel >= 3)
            {
                if (DataCenter._UC_CoolingWizard_PCIE5 == null)
                {
                    DataCenter._UC_CoolingWizard_PCIE5 = new UC_CoolingWizard_PCIE5();
                    if (DataCenter._UC_CoolingWizard_PCIE5 != null)
                    {
                        // A newly created wizard has its thread started at once, since there is no
                        // earlier thread to abort.
                        DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor = new Thread(new ThreadStart(DataCenter._UC_CoolingWizard_PCIE5.Monitor));
                        DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.IsBackground = true;
                        DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.Start();
                    }
                }
                else
                {
                    // Any previous monitor thread, including the unstarted one CoolWizardInit
                    // left, is aborted and replaced, so each call starts a fresh thread bound to
                    // Monitor.
                    if (DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor != null)
                    {
                        DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.Abort();
                    }
                    DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor = new Thread(new ThreadStart(DataCenter._UC_CoolingWizard_PCIE5.Monitor));
                    DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.IsBackground = true;
                    DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.Start();
                }

                DataCenter._UC_CoolingWizard_PCIE5.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Log.RecordCWLogWriter("Notify Cooling Wizard show PSU module.");
                    DataCenter._UC_CoolingWizard_PCIE5._PanelInfo.IsSupport = true;
                    DataCenter._UC_CoolingWizard_PCIE5.Tag = DataCenter._UC_CoolingWizard_PCIE5._PanelInfo;
                    // CheckDisplayDeviceType runs inside the queued work after IsSupport is set,
                    // so it sees the unit as supported.
                    DataCenter._UC_CoolingWizard_PCIE5.CheckDisplayDeviceType();
                    if (DataCenter.Transfer_ToModule != null)
                    {
                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "SupportStatus", DataCenter._UC_CoolingWizard_PCIE5._PanelInfo);
                        Log.RecordCWLogWriter("Transfer message success. >> Support PSU and Refresh UI.");
                    }
                    else
                    {
                        Log.RecordCWLogWriter("Transfer message fail. Transfer_ToModule is null.", true);
                    }
                }));
            }
            else
            {
                // Models 0–2 follow the same steps with the plain wizard: the thread is created or
                // replaced, then the panel is updated on the dispatcher.
                if (DataCenter._UC_CoolingWizard == null)
                {
                    DataCenter._UC_CoolingWizard = new UC_CoolingWizard();
                    if (DataCenter._UC_CoolingWizard != null)
                    {
                        DataCenter._UC_CoolingWizard.Thread_Monitor = new Thread(new ThreadStart(DataCenter._UC_CoolingWizard.Monitor));
                        DataCenter._UC_CoolingWizard.Thread_Monitor.IsBackground = true;
                        DataCenter._UC_CoolingWizard.Thread_Monitor.Start();
                    }
                }
                else
                {
                    if (DataCenter._UC_CoolingWizard.Thread_Monitor != null)
                    {
                        DataCenter._UC_CoolingWizard.Thread_Monitor.Abort();
                    }
                    DataCenter._UC_CoolingWizard.Thread_Monitor = new Thread(new ThreadStart(DataCenter._UC_CoolingWizard.Monitor));
                    DataCenter._UC_CoolingWizard.Thread_Monitor.IsBackground = true;
                    DataCenter._UC_CoolingWizard.Thread_Monitor.Start();
                }

                DataCenter._UC_CoolingWizard.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Log.RecordCWLogWriter("Notify Cooling Wizard show PSU module.");
                    DataCenter._UC_CoolingWizard._PanelInfo.IsSupport = true;
                    DataCenter._UC_CoolingWizard.Tag = DataCenter._UC_CoolingWizard._PanelInfo;
                    DataCenter._UC_CoolingWizard.CheckDisplayDeviceType();
                    if (DataCenter.Transfer_ToModule != null)
                    {
                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "SupportStatus", DataCenter._UC_CoolingWizard._PanelInfo);
                        Log.RecordCWLogWriter("Transfer message success. >> Support PSU and Refresh UI.");
                    }
                    else
                    {
                        Log.RecordCWLogWriter("Transfer message fail. Transfer_ToModule is null.", true);
                    }
                }));
            }
        }
        #endregion
    }
}
