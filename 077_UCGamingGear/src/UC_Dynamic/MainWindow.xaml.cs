/*
 * Hosts the gaming-gear user control and keeps a list of the supported devices that are connected.
 * Device IDs are matched as exact strings against a support list, which is read from a data file
 * under ProgramData when the control is constructed. Single USB attach and detach notifications go
 * through USBEvent. It adds or removes one ID, tears down some per-device controls on removal, and
 * calls DetectDevice only when the list changed and no firmware update is pending.
 * DetectAllUsbDevice instead rebuilds the whole list from WMI USB controller associations and the
 * computer model, then calls DetectDevice. UI changes are marshalled to the UI thread with
 * Dispatcher.Invoke, and per-device state lives in enum fields beside device-class fields that
 * start as null.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Thread = System.Threading.Thread;
using System.Management;
using CS_CommonAPI.Manager;
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;
using Timer = System.Windows.Forms.Timer;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        public UserControl UserControl_DevicePage;
        public DateTime endTime;
        public HwndSource hwndSource;
        private bool bShow = true;
        /// <summary>
        /// Read by USBEvent: the description grid is only re-shown while this is true.
        /// </summary>
        private bool bDescription_Show = true;

        public ScanCodeToHID Scan2Hid = new ScanCodeToHID();

        public DateTime beginTime = DateTime.Now;
        /// <summary>
        /// Windows message number for raw input (WM_INPUT).
        /// </summary>
        private const int WM_INPUT = 0x00FF;
        /// <summary>
        /// Registers hRecipient for notifications about the power setting identified by
        /// PowerSettingGuid. A Flags value of DEVICE_NOTIFY_WINDOW_HANDLE (0) means hRecipient is a
        /// window handle. The returned handle is later passed to
        /// UnregisterPowerSettingNotification.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, uint Flags);

        [DllImport("User32.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool UnregisterPowerSettingNotification(IntPtr RegistrationHandle);

        /// <summary>
        /// Built from the root of the system folder's drive. With the system folder at
        /// C:\Windows\System32 the root is C:\, and the fixed part is appended to it. The trailing
        /// backslash lets file names be concatenated directly.
        /// </summary>
        public string GearPath = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\";
        /// <summary>
        /// Uses the same drive-root rule as GearPath; UserControl_Loaded deletes this folder
        /// recursively each time the control loads.
        /// </summary>
        public string FWUpdateFolder = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\Update\\";
        IntPtr Hwnd = IntPtr.Zero;
        IntPtr LBOSD_Hwnd = IntPtr.Zero;
        public bool bGM70Connect = true;

        /// <summary>
        /// These are WinForms timers, so Tick is raised through the message loop of the thread that
        /// created them.
        /// </summary>
        private Timer _viewClock_LOOP;
        private Timer _viewClock_LOOP_Headset;

        /// <summary>
        /// Read once during construction. IsSupportDevice compares against these entries exactly,
        /// so an entry must be in the trimmed VID_xxxx&amp;PID_yyyy form that DetectAllUsbDevice
        /// produces, or be a full computer model string.
        /// </summary>
        public List<string> SupportList_ProgramData = C_File.GetFileContent_List(DataCenter.PlatformInfo.Path_ProgramData + "\\PELRAVEL Center\\Data\\" + "Gaming Gear_DeviceID.dat");
        /// <summary>
        /// Holds the IDs of supported devices currently seen as attached. Every add path in this
        /// code checks Contains first, so an ID is listed at most once.
        /// </summary>
        public List<string> DeviceList = new List<string>();
        public string LowBatteryCurrentDevice = "";

        /// <summary>
        /// Together with bUpdateDevice this gates redetection: USBEvent calls DetectDevice only
        /// when this is false and bUpdateDevice is empty.
        /// </summary>
        public bool bUpdate = false;
        public string bUpdateDevice = "";
        public string ShowMessage = "";

        /// <summary>
        /// Set back to true by USBEvent when the matching device is unplugged.
        /// </summary>
        private bool bLoadGM08 = true;
        private bool bLoadDM07 = true;

        public bool GM6070_Power = false;

        private Thread Thread_BatteryTimer = null;
        private Thread Thread_BatteryTimer_GM31W = null;
        private Thread Thread_BatteryTimer_GH50W = null;
        private Thread Thread_ListTimer = null;


        #region Device List
        private RawInputDeviceStruct _RDS = null;
        private FloatingOSDWindow _osd = null;

        public double WorkAreaWidth = 0;
        public double WorkAreaHeight = 0;

        #region Define Headset Device VID And PID

        public enum EnumDeviceType
        {
            Error,
            Headset,
            Mouse,
            Keyboard,
            Hub,
            Error_3rd,
            Error_MiniDP,

            Hub_KC013,
            Hub_KC013_1,
            Hub_KC013_2,
            Hub_KC013_ALL,

            MEG381,

            TouchPanel
        }

        /// <summary>
        /// Starts at Error until a device is detected.
        /// </summary>
        public EnumDeviceType DeviceType = EnumDeviceType.Error;

        public EnumHeadsetType HeadsetType = EnumHeadsetType.Error;
        public EnumHeadsetType HeadsetType_temp = EnumHeadsetType.Error;
        public enum EnumHeadsetType
        {
            Error,
            Normal_1studio,
            Normal_Games,
            Normal_Silence,
            Normal_Chat,
            GH30,
            GH60,
            GH5030,
            GH10,
            GH41,
            GH10_2,
            GH12,
            GH5040,
            GH50,
            GH21,
            GH70,
            GH30_2,
            GH21_2,
            GH42,
            GH61,
            GH40_ENC,
            GH50W,
            GH5070 = 19,
            GH5081 = 20
        }
        public Class_Headset_GH5070 Device_Headset_GH5070 = null;
        public Class_Headset_GH61 Device_Headset_GH61 = null;
        public Class_Headset_GH40_ENC Device_Headset_GH40ENC = null;
        public Class_Headset_GH50W Device_Headset_GH50W = null;

        public EnumMouseType MouseType = EnumMouseType.Error;
        public EnumMouseType MouseType_temp = EnumMouseType.Error;
        public enum EnumMouseType
        {
            Error,
            Normal,
            GM08,
            GM10,
            GM11,
            GM12,
            GM20,
            GM70,
            GM80,
            GM13,
            GM21,
            GM30,
            GM40,
            GM50,
            GM6070,
            GM50MINI,
            GM90MAX,
            GM22,
            GM15_16,
            GM0789,
            GM20Elite,
            GM17,
            GM41,
            GM41W,
            GM31,
            GM31W,
            GM51W,
            GM51,
        }

        public Class_Mouse_GM08 Device_Mouse_GM08 = null;
        public Class_Mouse_GM11 Device_Mouse_GM11 = null;
        public Class_Mouse_GM20 Device_Mouse_GM20 = null;
        public Class_Mouse_GM30 Device_Mouse_GM30 = null;
        public Class_Mouse_GM50 Device_Mouse_GM50 = null;
        public Class_Mouse_GM6070 Device_Mouse_GM6070 = null;
        public Class_Mouse_GM20Elite Device_Mouse_GM20Elite = null;
        public Class_Mouse_GM41 Device_Mouse_GM41 = null;
        public Class_Mouse_GM41W Device_Mouse_GM41W = null;
        public Class_Mouse_GM31_GM31W Device_Mouse_GM31_GM31W = null;
        public Class_Mouse_GM51W Device_Mouse_GM51W = null;
        public Class_Mouse_GM51 Device_Mouse_GM51 = null;
        public Class_TouchPanel_B922 Device_TouchPanel_B922 = null;

        public EnumKeyboardType KeyboardType = EnumKeyboardType.Error;
        public EnumKeyboardType KeyboardType_temp = EnumKeyboardType.Error;
        public enum EnumKeyboardType
        {
            Error,
            Normal,
            GK50,
            GK7080,
            GK40,
            GK50LP,
            GK30
        }

        public Class_Keyboard_GK50 Device_Keyboard_GK50 = null;
        public Class_Keyboard_GK7080 Device_Keyboard_GK7080 = null;
        public Class_Keyboard_GK50LP_All Device_Keyboard_GK50LP_All = null;


        public EnumB905DType B905DType = EnumB905DType.Error;
        public EnumB905DType B905DType_temp = EnumB905DType.Error;
        public enum EnumB905DType
        {
            Error,
            Normal,
            B905D,
            IM631B6,
            Normal_3rd,
            Trust_915,
            /// <summary>
            /// Pinned to 7, so the value 6 has no name in this enum.
            /// </summary>
            MSTG341C =7,
        }
        public Class_Hub_B905D Device_B905D = null;

        public EnumKC013Type KC013Type = EnumKC013Type.Error;
        public EnumKC013Type KC013Type_temp = EnumKC013Type.Error;
        public enum EnumKC013Type
        {
            Error,
            Normal,
            KC013_1,
            KC013_2
        }

        public EnumMEG381Type MEG381Type = EnumMEG381Type.Error;
        public EnumMEG381Type MEG381Type_temp = EnumMEG381Type.Error;
        public enum EnumMEG381Type
        {
            Error,
            Normal,
            MEG381
        }

        #endregion
        #region B922 Touch Panel

        /// <summary>
        /// Device ID strings show these values as hex text, for example VID_1462&amp;PID_922C.
        /// </summary>
        internal const ushort B922_VID = 0x1462;
        internal const ushort B922_PID = 0x922C;

        public bool UpdateByMainwindow = false;

        public EnumB922Type B922_Type = EnumB922Type.Error;
        public EnumB922Type B922_Type_Temp = EnumB922Type.Error;
        public string B922_Language = "1033";
        public enum EnumB922Type
        {
            Error,
            Font,
            MainUI
        }

        #endregion

        #region G-Key Device
        /// <summary>
        /// Flag value for RegisterPowerSettingNotification meaning the recipient is a window
        /// handle.
        /// </summary>
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;

        public Enum_G_Key_Type G_Key_Type = Enum_G_Key_Type.Error;
        public Enum_G_Key_Type G_Key_Type_temp = Enum_G_Key_Type.Error;
        public enum Enum_G_Key_Type
        {
            Error,
            Nula_G31m,
        }

        #endregion

        #region Find USB Device 
        IntPtr registerConsoleDisplayHandle = IntPtr.Zero;

        /// <summary>
        /// Returns true when the system reports an Internet connection. Connection-type flags come
        /// back through lpdwFlags, and dwReserved is passed as 0.
        /// </summary>
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);

        /// <summary>
        /// Asks WMI for Win32_USBControllerDevice associations and wraps each Dependent value in a
        /// USBDeviceInfo. Dependent is the object path of a device attached to a USB controller.
        /// DetectAllUsbDevice later cuts a VID/PID ID out of each path.
        /// </summary>
        List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher(@"Select * From Win32_USBControllerDevice"))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                devices.Add(new USBDeviceInfo(
                (string)device.GetPropertyValue("Dependent")
                ));
            }

            // The collection holds WMI objects, so it is disposed once every entry has been copied
            // into the list.
            collection.Dispose();
            return devices;
        }

        #endregion

        #endregion

        #region New Update Info

        private string NewVersion = "";
        private string OldVersion = "";
        private int Old0 = 0;
        private int Old1 = 0;
        private int Old2 = 0;
        private int New0 = 0;
        private int New1 = 0;
        private int New2 = 0;
        private bool NeedUpdate = false;
        private string FlashOldVersion = "";
        private string FlashNewVersion = "";

        #endregion

        #region 3rd Party GH5070

        public System.Threading.Thread Thread_Mouse = null;

        #endregion

        #region B922 Info Update

        private int GetB922FWVersion_Count = 0;

        #endregion

        #region GM6070 Update Info
        public enum GM6070_Type
        {
            GM6070,
            GM6070_1PELRAVEL09,
            GM6070_2PELRAVEL09,
            GM6070_3PELRAVEL09,
            GM6070_1PELRAVEL11P,
            GM6070_1PELRAVEL11,
            GM6070_2PELRAVEL11,
            GM6070_1PELRAVEL18,
            GM6070_1PELRAVEL18_1,
            GM6070_2PELRAVEL20,
            GM6070_1PELRAVEL21,
            GM6070_1PELRAVEL21_New,
            GM6070_1PELRAVEL21_A,
            GM6070_2PELRAVEL21,
            GM6070_1PELRAVEL21_1,


            GM51PELRAVEL20_1,
            GM51PELRAVEL20_2,

            GM6070_2PELRAVEL22,
        }
        #endregion

        #region Timer Event

        private IntPtr GM6070UpdateStart = new IntPtr(0x7FFE);
        #endregion

        private string Reg_LiveUpdateRelease = "";
        #region Update Info

        System.Threading.Thread Thread_Update = null;
        System.Threading.Thread Thread_ExeZip = null;
        /// <summary>
        /// Marks, together with bUpdateDevice, that the firmware update popup is up; USBEvent
        /// clears both when a listed device is removed.
        /// </summary>
        private bool bMessage = false;

        #endregion

        #region LOG Info
        /// <summary>
        /// Fixed to drive C:, unlike GearPath and FWUpdateFolder, which follow the system drive.
        /// </summary>
        private string LOG_Location = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\Gaming Gear";
        #endregion
        public MainWindow()
        {
            InitializeComponent();
        }

        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The title icon is shown only for UI platforms 3 and 4.
            Gaming_Setting_ic_title.Visibility = DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4 ? Visibility.Visible : Visibility.Collapsed;

            // Deletes the firmware update folder and a OneDC folder on the system drive, both
            // recursively. Any exception, such as a file still in use, is swallowed, so loading
            // continues with the folders possibly half deleted.
            try
            {
                if (Directory.Exists(FWUpdateFolder))
                    Directory.Delete(FWUpdateFolder, true);
                if (Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\OneDC"))
                    Directory.Delete(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\OneDC", true);
            }
            catch { }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        #region Device Attach /Detach
        /// <summary>
        /// Handles one attach (bNewDev true) or one detach of DeviceID. While a process named
        /// GGDFWUpdate is running nothing happens, not even the description-grid refresh at the
        /// end. On attach the ID is added only if it is supported and not yet listed; on detach
        /// only an ID already in the list is removed. bAddRemove records whether the list really
        /// changed, and that gates DetectDevice.
        /// </summary>
        internal void USBEvent(string DeviceID, bool bNewDev)    // attach
        {
            if (Process.GetProcessesByName("GGDFWUpdate").Length != 0)
                return;

            bool bAddRemove = false;
            if (bNewDev)
            {
                // This flag is set on attach of either ID even when the ID is not in the support
                // list. It is set through DataCenter._MainWindow rather than through this
                // instance.
                if (DeviceID.Contains("VID_0D22&PID_0D7B") || DeviceID.Contains("VID_0D22&PID_0D70"))                                                    //GM70 or GM70 Europe
                    DataCenter._MainWindow.bGM70Connect = true;

                if (!DeviceList.Contains(DeviceID))                     // prevent multiple device with same Device_ID detected
                {
                    if (IsSupportDevice(DeviceID))
                    {
                        DeviceList.Add(DeviceID);
                        bAddRemove = true;
                    }
                }
            }
            else
            {
                if (DeviceList.Contains(DeviceID))                      // prevent remove device id which is not exist in list
                {
                    DeviceList.Remove(DeviceID);
                    bAddRemove = true;
                    // Removing this hub suspends its monitor and stops the thread of the shared
                    // DataCenter instance. Both are null-checked because either may not exist yet.
                    if (DeviceID.Contains("VID_1462&PID_905D"))
                    {
                        if (Device_B905D != null)
                            Device_B905D.MonitorSuspend();
                        if (DataCenter._B905D != null)
                            DataCenter._B905D.UC_Thread_Stop();
                    }
                    if (DeviceID.Contains("VID_0DB0&PID_0D08")) // GM08
                        bLoadGM08 = true;
                    if (DeviceID.Contains("VID_0DB0&PID_CD07")) // DM07
                        bLoadDM07 = true;
                    // These checks look at the removed ID, so the teardown runs when one of these
                    // devices is unplugged.
                    if (DeviceID.Contains("VID_0DB0&PID_0D4B") || DeviceID.Contains("VID_0DB0&PID_0D4C"))
                    {
                        // <20210315> Can't use DataCenter.isSupport_WirelessMouse as determinator, device might not report correct charging/battery status.
                        if (DataCenter._GM41W != null)
                            DataCenter._GM41W.UserControl_Unloaded(null, null);
                    }
                    // As above, this tests the removed ID; the GH5070 control is unloaded and
                    // cleared so the next detection creates a new instance.
                    if (DeviceID.Contains("VID_0DB0&PID_0750")) // GH5070
                    {
                        if (DataCenter._GH5070 != null)
                        {
                            DataCenter._GH5070.UserControl_Unloaded(null, null);
                            DataCenter._GH5070 = null;
                        }
                    }
                    // Removing any listed device while an update message is up clears the update
                    // state and hides the popup on the UI thread. The removed ID is not compared
                    // with bUpdateDevice. Clearing bUpdate and bUpdateDevice here lets the
                    // DetectDevice call below run for this same removal.
                    if (bMessage && bUpdateDevice != "")
                    {
                        bUpdateDevice = "";
                        bMessage = false;
                        bUpdate = false;
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            grid_PopMessageFWUpdate.Visibility = Visibility.Collapsed;
                        }));
                    }
                }
            }
            // During an update, redetection is skipped even if the list changed. The list and the
            // detected device can then differ until a later call with a real list change reaches
            // DetectDevice.
            if (!bUpdate && bUpdateDevice == "")
            {
                if (bAddRemove)
                    DetectDevice();
            }

            // Runs synchronously on the UI thread. The description grid stays visible if it
            // already is. Otherwise it is shown only when its Tag is "1", both popups are
            // collapsed and bDescription_Show is true, and it is hidden in every other case. Tag
            // must be non-null here, or ToString throws.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (Grid_Gear_Description.Visibility == Visibility.Visible)
                {
                    Grid_Gear_Description.Visibility = Visibility.Visible;
                }
                else if (Grid_Gear_Description.Tag.ToString().Equals("1") && grid_pop_window.Visibility == Visibility.Collapsed && grid_PopMessageFWUpdate.Visibility == Visibility.Collapsed && bDescription_Show)
                {
                    Grid_Gear_Description.Visibility = Visibility.Visible;
                }
                else
                    Grid_Gear_Description.Visibility = Visibility.Collapsed;

            }));
        }

        /// <summary>
        /// Performs an exact, case-sensitive string match against the support list, so an empty
        /// list makes every device unsupported.
        /// </summary>
        private bool IsSupportDevice(string DeviceID)
        {
            if (SupportList_ProgramData.Contains(DeviceID))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Rebuilds DeviceList from scratch, so IDs of devices that are gone drop out without any
        /// detach event.
        /// </summary>
        public void DetectAllUsbDevice()
        {
            DeviceList.Clear();
            List<USBDeviceInfo> deviceList = GetUSBDevices(); // search hub usb
            foreach (var device in deviceList)
            {
                string Device_ID = device.DeviceID;
                // Example: given a path ending in USB\VID_0DB0&PID_0D08&MI_00\7&2F" (with the
                // closing quote), everything up to and including the backslash before VID is
                // removed and the quote is trimmed. The first & at index 9 or later (the one
                // before MI_00) and the first backslash at index 9 or later then cut the rest,
                // leaving VID_0DB0&PID_0D08. Starting both searches at 9 skips the & at index 8
                // that joins VID and PID.
                int iStart = Device_ID.IndexOf("\\VID");
                if (iStart > -1)
                {
                    Device_ID = Device_ID.Remove(0, iStart + 1);
                    Device_ID = Device_ID.Trim('"');
                    iStart = Device_ID.IndexOf("&", 9);
                    if (iStart > -1)
                        Device_ID = Device_ID.Remove(iStart);
                    iStart = Device_ID.IndexOf("\\", 9);
                    if (iStart > -1)
                        Device_ID = Device_ID.Remove(iStart);
                    // Several Dependent entries can reduce to the same ID, and such an ID is added
                    // only once.
                    if (IsSupportDevice(Device_ID) & !DeviceList.Contains(Device_ID))
                        DeviceList.Add(Device_ID);
                }
            }

            // The computer model is checked as well. When it contains the given MS-B936 model text
            // and that full model string is in the support list, it is listed like a USB device
            // ID.
            List<CS_CommonAPI.Struct_WMIData> data = CS_CommonAPI.EX_WMI.QueryCIMV2("SELECT Model FROM Win32_ComputerSystem");
            if (data.Count > 0)
            {
                if (data[0].DictData.TryGetValue("Model", out object dataV1)) // model
                {
                    string Device_ID = dataV1.ToString();
                    if (!string.IsNullOrEmpty(Device_ID) && Device_ID.Contains("MAG B300 Trident S (MS-B936)"))
                    {
                        if (IsSupportDevice(Device_ID) & !DeviceList.Contains(Device_ID))
                        {
                            DeviceList.Add(Device_ID);
                        }
                    }
                }
            }


            // DetectDevice is called on the freshly rebuilt list.
            if (DeviceList != null)
                DetectDevice();
            else if (DeviceList == null || DeviceList.Count() == 0)
            {
               this.Dispatcher.Invoke(new Action(() =>
               {
                   DeviceType = EnumDeviceType.Error;
                   if (grid_pop_window.Visibility == Visibility.Visible)
                   {
                       Canvas_Main.Children.Clear();
                       grid_pop_window.Visibility = Visibility.Collapsed;
                   }
               }));

            }

        }
        #endregion
    }
}
