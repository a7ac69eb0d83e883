/*
 * Hosts the device page, installs a global low-level keyboard hook and turns the hook's key codes
 * into device actions. MainEntry builds the shared main window in DataCenter and places it on this
 * page; the static hook procedure then reads that window's detected keyboard and mouse lists and
 * its current page to decide what each key means. Key codes 124 to 135 trigger scenario commands,
 * shortcut launches, setting resets, power-saving changes and lighting toggles, and slow work is
 * handed to other threads so the callback can return. The control also merges the language
 * dictionary for the display LCID into the application resources before its XAML loads.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Markup;
using System.Security.Policy;
using System.Data.Common;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Device.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Device : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Merges the language dictionary into the application resources first, so the XAML loaded
        /// by InitializeComponent can resolve the localized resources as it builds the control.
        /// </summary>
        public UC_Device()
        {
            SetLanguageDictionary();
            InitializeComponent();
        }
        /// <summary>
        /// Set on the first Loaded event, so the loading thread in UserControl_Loaded starts once
        /// per instance even though WPF can raise Loaded again when the control re-enters the
        /// visual tree.
        /// </summary>
        bool bFirstTimeLoadMLData = false;
        /// <summary>
        /// Creates the shared main window, stores it in DataCenter._MainWindow, runs its USB
        /// detection and adds it under Cv_MainPage. Each call builds a fresh window and adds one
        /// more child, and the return value is always the 9999 written just before. hookProc reads
        /// DataCenter._MainWindow for every code from 124 up, so this has to run before those keys
        /// arrive; until then such keys throw inside the hook and its catch drops them.
        /// </summary>
        public int MainEntry()
        {
            InitFeatures = 9999;

            // DataCenter._MainWindow is assigned before DetectAllUsbDevice runs, so any code
            // reached during detection that goes through DataCenter already sees this new window.
            DataCenter._MainWindow = new MainWindow();
            DataCenter._MainWindow.DetectAllUsbDevice();
            // The cast to UIElement is what lets the window object be added as a child of the
            // Cv_MainPage panel.
            Cv_MainPage.Children.Add((System.Windows.UIElement)DataCenter._MainWindow);

            return InitFeatures;
        }

        /// <summary>
        /// Handle returned by SetWindowsHookEx. It is static, so it is shared by every instance and
        /// can be read by the static hookProc when it passes an event down the chain; it stays zero
        /// until the install queued by ProcessSetHook has actually run.
        /// </summary>
        private static IntPtr hhook = IntPtr.Zero;
        /// <summary>
        /// Holds the delegate handed to native code. Keeping it in a field keeps it reachable,
        /// because the garbage collector does not track the native copy of the function pointer,
        /// and a collected delegate could no longer be called back by the hook.
        /// </summary>
        private LowLevelKeyboardProc _proc = null;
        /// <summary>
        /// Value returned by MainEntry; MainEntry writes 9999 into it and no other shown code
        /// changes it.
        /// </summary>
        private int InitFeatures = 9999;

        /// <summary>
        /// Starts the hook install and returns at once. The hook exists only after the dispatcher
        /// has run the action queued by ProcessSetHook, so hhook may still be zero right after this
        /// call returns.
        /// </summary>
        public void SetHook()
        {
            // The helper thread is a background thread at AboveNormal priority, and its only work
            // is to queue the install onto the dispatcher.
            ThreadStartHelper.Start(ProcessSetHook, ThreadPriority.AboveNormal, true);
        }

        /// <summary>
        /// Starts as 1033 and is replaced by the display LCID in SetLanguageDictionary, where it
        /// becomes the name of the first language file tried.
        /// </summary>
        uint usSystemDefaultLangID = 1033;
        /// <summary>
        /// Module handle passed to SetWindowsHookEx, looked up on the first install and reused on
        /// later ones.
        /// </summary>
        IntPtr hInstance = IntPtr.Zero;
        /// <summary>
        /// Runs on a short-lived helper thread but does all its work through DataCenter._Device's
        /// dispatcher, so SetWindowsHookEx is called on that dispatcher's thread. A low-level hook
        /// is called back on the thread that installed it and needs that thread's message loop to
        /// deliver the calls, which the dispatcher thread has and the helper thread does not.
        /// </summary>
        private void ProcessSetHook() 
        {
            // InvokeAsync only queues the action, so the helper thread ends right away and the
            // install happens whenever the dispatcher reaches it.
            DataCenter._Device.Dispatcher.InvokeAsync(() => 
            {
                // Created once and reused, so every install passes the same delegate that the
                // _proc field keeps alive.
                if (_proc == null)
                {
                    _proc = hookProc;
                }
                if (hInstance == IntPtr.Zero)
                {
                    // The handle of the running executable's main module serves as the hook's
                    // module handle; with a thread id of 0 below, the hook is not tied to one
                    // thread.
                    hInstance = GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName);
                }

                // WH_KEYBOARD_LL with thread id 0 receives keyboard input from every thread on the
                // desktop; the handle goes into the static hhook, where CallNextHookEx and UnHook
                // use it.
                hhook = SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, _proc, hInstance, 0);
            });
        }
        /// <summary>
        /// Full key path including the hive, in the form Registry.GetValue expects; the WinKey
        /// value stored under it decides whether codes 91 and 92 are swallowed.
        /// </summary>
        static string reg_path = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\GameBar";
        /// <summary>
        /// Time of the last accepted code-135 press, shared by all five mouse branches of that
        /// case. It starts at DateTime.MinValue, whose minute, second and millisecond are all zero.
        /// </summary>
        private static DateTime Hotkey_In = DateTime.MinValue;
        /// <summary>
        /// Low-level keyboard callback. It copies the key record out of lParam, acts on key-down
        /// messages for a fixed set of virtual-key codes and then hands the event on with
        /// CallNextHookEx. The one early return is for codes 91 and 92, where a nonzero result
        /// keeps the key from the rest of the chain. All work sits inside try blocks so no
        /// exception leaves the callback.
        /// </summary>
        public static IntPtr hookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                // A negative code means the event must be passed on without processing, so
                // everything below is skipped and control goes straight to CallNextHookEx.
                if (code >= 0)//more processing
                {
                    // Only key-down and system-key-down messages are acted on; key-up messages for
                    // the same codes fall through and are passed on untouched.
                    if (wParam == (IntPtr)HookHandle.WM_KEYDOWN || wParam == (IntPtr)HookHandle.WM_SYSKEYDOWN)
                    {
                        bool RESULT = false;
                        // Copies the native key record out of lParam; vkCode selects the branch
                        // below and flags is read only for codes 91 and 92.
                        HookHandle.KeyboardHookStruct s = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
                        switch (s.vkCode)
                        {
                            // For codes 91 and 92 the press is swallowed when the registry value
                            // WinKey under reg_path equals 0. Example: WinKey = 0 makes RESULT
                            // true and the callback returns 1; WinKey = 1, or a missing value that
                            // makes GetValue return the default -1, leaves RESULT false and the
                            // key is passed on.
                            case 91:
                            case 92:
                                {
                                    // The test is for flags equal to exactly 0x01, so an event
                                    // with any other flag bit set as well is never blocked here.
                                    if (s.flags == 0x01)
                                    {
                                        try
                                        {
                                            // The key is checked before the value is read; any
                                            // registry error or a stored value that can't be
                                            // converted to an int lands in the empty catch below,
                                            // which leaves the key unblocked.
                                            if (CS_CommonAPI.C_Registry.IsKeyExist(reg_path) == true)
                                            {
                                                // Registry.GetValue returns the default -1 when the
                                                // value is absent; Convert.ToInt32 turns the stored
                                                // object into an int for the comparison with 0.
                                                if (Convert.ToInt32(Registry.GetValue(reg_path, "WinKey", -1)) == 0)
                                                {
                                                    RESULT = true;
                                                }

                                                if (RESULT)
                                                {
                                                    // A nonzero return without calling CallNextHookEx
                                                    // keeps this press from the rest of the hook chain
                                                    // and from the window that would receive it.
                                                    return (IntPtr)1;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                break;
                            // Codes 124 to 130, with 127 left out, share one block and the inner
                            // switch tests the code again to pick the action. Each sends a
                            // scenario command to the UI when EnumKeyboardType.GK80 or GK70 is in
                            // KeyboardList, except that for codes 128 to 130 a STRIKEPRO keyboard
                            // or dongle in the list takes precedence and the command is then not
                            // sent.
                            case 124:
                            case 125:
                            case 126:
                            case 128:
                            case 129:
                            case 130:
                                {
                                    switch (s.vkCode)
                                    {
                                        // Codes 124 and 125 send the same performance command and
                                        // 126 sends the gaming-mode command; the test uses
                                        // KeyboardList, not the keyboard that is current.
                                        case 124:
                                            if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK80) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK70))
                                            {
                                                DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Set_Performance_On);
                                            }
                                            break;
                                        case 125:
                                            if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK80) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK70))
                                            {
                                                DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Set_Performance_On);
                                            }
                                            break;
                                        case 126:
                                            if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK80) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK70))
                                            {
                                                DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Set_Gaming_ModeOn);
                                            }
                                            break;
                                        // The STRIKEPRO check comes first and the GK80/GK70 test
                                        // is an else branch, so when both kinds are present only
                                        // the shortcut launch runs.
                                        case 128:
                                            if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.STRIKEPRO_Dongle))
                                            {
                                                try
                                                {
                                                    if (DataCenter._MainWindow.Device_Keyboard_Strike != null)
                                                    {
                                                        // Profile is read after GetProfile returns and picks
                                                        // the shortcut file, whose name ends in Profile + 1:
                                                        // profile 0 reads the file ending in 1, profile 2
                                                        // the one ending in 3.
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GetProfile();

                                                        string fileData = "";
                                                        // Default of three empty fields. When the file is
                                                        // missing, the lookup below gets an empty string,
                                                        // which neither matches the compared literal nor
                                                        // names an existing file, so nothing happens.
                                                        string[] AppShortCutcs_Str = new string[] { "", "", "" };
                                                        if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1)))
                                                        {
                                                            using System.IO.StreamReader sr = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1));

                                                            // Only the first line is read. An empty file makes
                                                            // ReadLine return null and Split throw, and a line
                                                            // with fewer fields than the index used makes the
                                                            // lookup throw; both end in the catch below, which
                                                            // writes the error to the log.
                                                            fileData = sr.ReadLine();
                                                            AppShortCutcs_Str = fileData.Split(',');
                                                            sr.Close();
                                                        }

                                                        // Code 128 uses field 2, code 129 field 0 and code
                                                        // 130 field 1 of the comma-separated line. Example:
                                                        // the line a.exe,b.exe,c.exe runs c.exe for 128,
                                                        // a.exe for 129 and b.exe for 130. A field equal to
                                                        // the literal compared here is handed to the main
                                                        // window's own open method with the argument none
                                                        // instead of being launched as a file.
                                                        if (AppShortCutcs_Str[2] == "PELRAVEL Center")
                                                        {
                                                            DataCenter._MainWindow.Open_PELRAVELCenter("none");
                                                        }
                                                        else
                                                        {
                                                            // A field is launched only if a file exists at that
                                                            // path; a path that doesn't exist is ignored without
                                                            // a log entry.
                                                            if (System.IO.File.Exists(AppShortCutcs_Str[2]))
                                                            {
                                                                GeneralDeviceFunction.LaunchApplication(AppShortCutcs_Str[2]);
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Failures from GetProfile, the file read or the
                                                    // launch are logged with the exception's message,
                                                    // source and inner exception, and the key is still
                                                    // passed on afterwards.
                                                    DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : Strike ProZero Shortcuts Launch App Error\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                                                }
                                            }
                                            else if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK80) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK70))
                                            {
                                                DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Set_Gaming_ModeOn);
                                            }
                                            break;
                                        // Same flow as code 128 but with field 0 of the shortcut
                                        // line; the GK80/GK70 fallback sends the silent-mode
                                        // command instead of gaming mode.
                                        case 129:
                                            if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.STRIKEPRO_Dongle))
                                            {
                                                try
                                                {
                                                    if (DataCenter._MainWindow.Device_Keyboard_Strike != null)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GetProfile();

                                                        string fileData = "";
                                                        string[] AppShortCutcs_Str = new string[] { "", "", "" };
                                                        if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1)))
                                                        {
                                                            using System.IO.StreamReader sr = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1));

                                                            fileData = sr.ReadLine();
                                                            AppShortCutcs_Str = fileData.Split(',');
                                                            sr.Close();
                                                        }

                                                        if (AppShortCutcs_Str[0] == "PELRAVEL Center")
                                                        {
                                                            DataCenter._MainWindow.Open_PELRAVELCenter("none");
                                                        }
                                                        else
                                                        {
                                                            if (System.IO.File.Exists(AppShortCutcs_Str[0]))
                                                            {
                                                                GeneralDeviceFunction.LaunchApplication(AppShortCutcs_Str[0]);
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : Strike ProZero Shortcuts Launch App Error\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                                                }
                                            }
                                            else if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK80) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK70))
                                            {
                                                DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Set_Silent_On);
                                            }
                                            break;
                                        // Same flow again with field 1; its fallback sends the
                                        // same silent-mode command as code 129.
                                        case 130:
                                            if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.STRIKEPRO_Dongle))
                                            {
                                                try
                                                {
                                                    if (DataCenter._MainWindow.Device_Keyboard_Strike != null)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GetProfile();

                                                        string fileData = "";
                                                        string[] AppShortCutcs_Str = new string[] { "", "", "" };
                                                        if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1)))
                                                        {
                                                            using System.IO.StreamReader sr = new System.IO.StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1));

                                                            fileData = sr.ReadLine();
                                                            AppShortCutcs_Str = fileData.Split(',');
                                                            sr.Close();
                                                        }

                                                        if (AppShortCutcs_Str[1] == "PELRAVEL Center")
                                                        {
                                                            DataCenter._MainWindow.Open_PELRAVELCenter("none");
                                                        }
                                                        else
                                                        {
                                                            if (System.IO.File.Exists(AppShortCutcs_Str[1]))
                                                            {
                                                                GeneralDeviceFunction.LaunchApplication(AppShortCutcs_Str[1]);
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : Strike ProZero Shortcuts Launch App Error\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                                                }
                                            }
                                            else if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK80) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK70))
                                            {
                                                DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Set_Silent_On);
                                            }
                                            break;
                                    }
                                }
                                break;
                            // Code 131 asks for an external tool to be started when any of ten
                            // keyboard types is in KeyboardList; the presence of one of them is
                            // enough, and the current KeyboardType plays no part.
                            case 131:
                                {
                                    if (DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK50_LP) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK50_Elite) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK50_LPTKL) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK71_Sonic) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK41) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK41_Lite) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.GK50_EliteTKL) || DataCenter._MainWindow.KeyboardList.Contains(
                                        MainWindow.EnumKeyboardType.STRIKE600) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard) || DataCenter._MainWindow.KeyboardList.Contains(MainWindow.EnumKeyboardType.STRIKEPRO_Dongle))
                                    {
                                        // This log line is written before the install check, so it
                                        // appears even when nothing ends up being launched.
                                        DataCenter._MainWindow.ProgramLogMessagePrint("GET FN + F1");

                                        // An empty InstallPath value under the given registry key
                                        // counts as the tool not being installed. The break leaves
                                        // the whole switch on vkCode, so no command is sent and
                                        // the key is passed on.
                                        if (CS_CommonAPI.C_Registry.GetExternKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\Afterburner\\", "InstallPath") == "")
                                        {
                                            DataCenter._MainWindow.ProgramLogMessagePrint("No PELRAVELAfterburner");
                                            break;
                                        }


                                        // The start is requested by sending a command with this
                                        // component's id through CS_CommonAPI.C_Client; no process
                                        // is started here.
                                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_PELRAVELAfterburner);

                                        DataCenter._MainWindow.ProgramLogMessagePrint("Send Command for Launch AfterBurner");
                                    }
                                }
                                break;
                            // Code 132 restores default settings for the two VERSA300Elite mouse
                            // families; other mouse types have no case and nothing happens. The
                            // busy popup is shown at once, while the data reset runs later on its
                            // own thread.
                            case 132:
                                {
                                    try
                                    {
                                        switch (DataCenter._MainWindow.MouseType)
                                        {
                                            case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                                            case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                                                // The reset happens only while the main window shows
                                                // a mouse page; a matching MouseType alone is not
                                                // enough.
                                                if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                {
                                                    // The popup is made visible directly from the hook
                                                    // callback, before the reset thread is even created.
                                                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

                                                    // The reset runs on its own thread so the hook can
                                                    // return. The thread waits a full second, writes
                                                    // device-model data and then calls ResetUI, which has
                                                    // to cope with being called from off the UI thread.
                                                    Thread DeviceReset_thread = new Thread(delegate ()
                                                    {
                                                        // Any change made to MouseData during this
                                                        // one-second wait is overwritten by the defaults
                                                        // written next.
                                                        System.Threading.Thread.Sleep(1000);
                                                        // All three profiles, indexes 0 to 2, get the same
                                                        // defaults in both the live fields and their _temp
                                                        // copies, so the two sets agree after the reset.
                                                        // MouseData must hold at least three entries, each
                                                        // with five DPI slots and eight button slots.
                                                        for (int i = 0; i < 3; i++)
                                                        {
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].Data_Init = true;
                                                            // The chained assignment writes 2 into DPILevel,
                                                            // DPILevel_temp and DPILevel_cur alike, because a C#
                                                            // assignment evaluates right to left and yields the
                                                            // value assigned.
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPILevel_cur = 2;

                                                            // The five DPI slots get the fixed table 7, 15, 31,
                                                            // 63, 127, each entry twice the one before plus one,
                                                            // and the same numbers go into DPIData_Int_temp.
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int[0] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int_temp[0] = 7;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int[1] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int_temp[1] = 15;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int[2] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int_temp[2] = 31;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int[3] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int_temp[3] = 63;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int[4] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DPIData_Int_temp[4] = 127;

                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].AngleSnap = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].AngleSnap_temp = 0;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].Lift = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].Lift_temp = 0;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].MotionSync = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].MotionSync_Temp = 0;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].GearMode = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].GearMode_Temp = 3;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].PollingRate = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].PollingRate_Temp = 1;

                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].LEDSleepMode = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].LEDSleepMode_Temp = 1;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DebouncingTime = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].DebouncingTime_Temp = 3;

                                                            // Default codes for the eight buttons of every
                                                            // profile; for the active profile they are replaced
                                                            // right after this loop.
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData[0] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData_Temp[0] = 176;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData[1] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData_Temp[1] = 177;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData[2] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData_Temp[2] = 178;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData[3] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData_Temp[3] = 179;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData[4] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData_Temp[4] = 180;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData[5] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData_Temp[5] = 234;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData[6] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData_Temp[6] = 232;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData[7] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[i].ButtonData_Temp[7] = 233;
                                                        }

                                                        // For the profile named by Profile, all eight
                                                        // ButtonData and ButtonData_Temp entries are then
                                                        // copied from ButtonRealCode. Example: with Profile
                                                        // = 1, profiles 0 and 2 keep 176 to 180, 234, 232,
                                                        // 233, while profile 1 ends with ButtonRealCode[0]
                                                        // to [7].
                                                        for (int i = 0; i < 8; i++)
                                                        {
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonRealCode[i];
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonRealCode[i];
                                                        }

                                                        DataCenter._VERSA300Elite.ResetUI();
                                                    });
                                                    // Made with new Thread, this worker is a foreground
                                                    // thread, unlike those from ThreadStartHelper, so it
                                                    // keeps the process running until its work ends.
                                                    DeviceReset_thread.Start();

                                                    // The log line is written as soon as the worker
                                                    // starts, before the reset itself has happened.
                                                    DataCenter._MainWindow.ProgramLogMessagePrint("VERSA300ELITE - F21");
                                                }
                                                break;
                                            // The second family runs the identical reset against
                                            // Device_Mouse_VERSA300Elite_MLG and its own page
                                            // object; a change to the defaults must be made in
                                            // both copies to keep the two families alike.
                                            case MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse:
                                            case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
                                                if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                {
                                                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

                                                    // Same one-second wait and default table as the
                                                    // first family's worker; only the device object and
                                                    // the page whose ResetUI runs differ.
                                                    Thread DeviceReset_thread = new Thread(delegate ()
                                                    {
                                                        System.Threading.Thread.Sleep(1000);
                                                        for (int i = 0; i < 3; i++)
                                                        {
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].Data_Init = true;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPILevel_cur = 2;

                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int[0] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int_temp[0] = 7;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int[1] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int_temp[1] = 15;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int[2] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int_temp[2] = 31;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int[3] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int_temp[3] = 63;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int[4] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DPIData_Int_temp[4] = 127;

                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].AngleSnap = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].AngleSnap_temp = 0;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].Lift = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].Lift_temp = 0;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].MotionSync = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].MotionSync_Temp = 0;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].GearMode = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].GearMode_Temp = 3;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].PollingRate = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].PollingRate_Temp = 1;

                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].LEDSleepMode = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].LEDSleepMode_Temp = 1;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DebouncingTime = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].DebouncingTime_Temp = 3;

                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData[0] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData_Temp[0] = 176;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData[1] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData_Temp[1] = 177;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData[2] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData_Temp[2] = 178;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData[3] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData_Temp[3] = 179;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData[4] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData_Temp[4] = 180;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData[5] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData_Temp[5] = 234;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData[6] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData_Temp[6] = 232;
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData[7] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[i].ButtonData_Temp[7] = 233;

                                                        }

                                                        for (int i = 0; i < 8; i++)
                                                        {
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonRealCode[i];
                                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonRealCode[i];
                                                        }

                                                        DataCenter._VERSA300Elite_MLG.ResetUI();
                                                    });
                                                    DeviceReset_thread.Start();

                                                    DataCenter._MainWindow.ProgramLogMessagePrint("VERSA300ELITE_MLG - F21");
                                                }
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : F21 - VERSA 300 ELITE HOTKEY RESET\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                                    }
                                }
                                break;
                            case 133://PowerSavingMode On
                                {
                                    // The flag for the current dongle mouse type is set first;
                                    // then, on the main window's dispatcher, an open mouse page is
                                    // cleared and the window is marked with DeviceType Error.
                                    // Wired mouse types have no case here, so for them only the
                                    // STRIKEPRO_Dongle keyboard check below can act.
                                    switch (DataCenter._MainWindow.MouseType)
                                    {
                                        case MainWindow.EnumMouseType.GM31W_Dongle:
                                            {
                                                // DataCenter keeps one power-saving flag per dongle
                                                // type; this one is set outside the dispatcher call,
                                                // before any UI work.
                                                DataCenter.PowerSavingMode_GM31W = true;
                                                // Dispatcher.Invoke blocks the hook callback until
                                                // the action has run on the main window's thread.
                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    // The page is torn down only when a mouse page is
                                                    // showing; if a keyboard page is showing it stays
                                                    // and only the log line is written.
                                                    if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                    {
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                    }

                                                    DataCenter._MainWindow.ProgramLogMessagePrint("GM31W - F22");
                                                });
                                            }
                                            break;
                                        case MainWindow.EnumMouseType.GM51W_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_GM51W = true;
                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                    {
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                    }

                                                    DataCenter._MainWindow.ProgramLogMessagePrint("GM51W - F22");
                                                });

                                            }
                                            break;
                                        case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_VERSA300ELITE = true;
                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                    {
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                    }

                                                    DataCenter._MainWindow.ProgramLogMessagePrint("VERSA300ELITE - F22");
                                                });
                                            }
                                            break;
                                        case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_VERSA300ELITE_MLG = true;
                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                    {
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                    }

                                                    DataCenter._MainWindow.ProgramLogMessagePrint("VERSA300ELITE_MLG - F22");
                                                });
                                            }
                                            break;
                                        case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_VERSAPROW = true;
                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Mouse)
                                                    {
                                                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                                    }

                                                    DataCenter._MainWindow.ProgramLogMessagePrint("VERSAPRO_WIRELESS_Dongle - F22");
                                                });
                                            }
                                            break;
                                    }

                                    // Checked apart from the mouse switch above, so one press can
                                    // act on both a dongle mouse and a STRIKEPRO_Dongle keyboard;
                                    // here the teardown happens only when a keyboard page is
                                    // showing.
                                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
                                    {
                                        // Runs through the main window's dispatcher like the mouse
                                        // branches and blocks the callback until done.
                                        DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                        {
                                            if (DataCenter._MainWindow.DeviceType == MainWindow.EnumDeviceType.Keyboard)
                                            {
                                                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                                                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                                                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                                            }

                                            DataCenter._MainWindow.ProgramLogMessagePrint("Strike PRO - F22");
                                        });
                                    }
                                }
                                break;
                            case 134://PowerSavingMode Off
                                {
                                    // Power saving off clears the same per-type flag that code 133
                                    // set; the page torn down then is not rebuilt anywhere in this
                                    // method.
                                    switch (DataCenter._MainWindow.MouseType)
                                    {
                                        case MainWindow.EnumMouseType.GM31W_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_GM31W = false;

                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    DataCenter._MainWindow.ProgramLogMessagePrint("GM31W - F23");
                                                });
                                            }
                                            break;
                                        case MainWindow.EnumMouseType.GM51W_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_GM51W = false;

                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    DataCenter._MainWindow.ProgramLogMessagePrint("GM51W - F23");
                                                });
                                            }
                                            break;
                                        case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_VERSA300ELITE = false;

                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    DataCenter._MainWindow.ProgramLogMessagePrint("VERSA300ELITE - F23");
                                                });
                                            }
                                            break;
                                        case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_VERSA300ELITE_MLG = false;

                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    DataCenter._MainWindow.ProgramLogMessagePrint("VERSA300ELITE_MLG - F23");
                                                });
                                            }
                                            break;
                                        case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                                            {
                                                DataCenter.PowerSavingMode_VERSAPROW = false;
                                                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                {
                                                    DataCenter._MainWindow.ProgramLogMessagePrint("VERSAPRO_WIRELESS_Dongle - F23");
                                                });
                                            }
                                            break;
                                    }

                                    // The keyboard branch only writes a log line; no flag is kept
                                    // for it in either direction.
                                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
                                    {
                                        DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                        {
                                            DataCenter._MainWindow.ProgramLogMessagePrint("Strike - F23");
                                        });
                                    }

                                    // Unlike the switch above, this test uses MouseList, so the
                                    // dongle exchange runs whenever that dongle was detected, even
                                    // when another mouse is the current MouseType.
                                    if (DataCenter._MainWindow.MouseList.Contains(MainWindow.EnumMouseType.GM31W_Dongle))
                                    {
                                        // The dongle exchange and the battery polling below take
                                        // up to several seconds, so they run on their own thread
                                        // and the keyboard hook returns at once.
                                        ThreadStartHelper.Start(() =>
                                        {
                                        try
                                        {
                                            // 65-byte report buffers: byte 0 stays zero, the
                                            // command goes in bytes 1 and 2, and the data used
                                            // below sits in bytes 5 to 8.
                                            byte[] sendbuffer = new byte[65];
                                            byte[] readbuffer = new byte[65];
                                            IntPtr DevicePtr = IntPtr.Zero;

                                            Array.Clear(sendbuffer, 0, 65);
                                            Array.Clear(readbuffer, 0, 65);

                                            // The command bytes 0x0F, 0x20 form the request whose
                                            // echo the loop below waits for.
                                            sendbuffer[1] = 0x0F;
                                            sendbuffer[2] = 0x20;

                                            // The dongle is opened again before each write with
                                            // the VID and PID held on Device_Mouse_GM31_GM31W; if
                                            // opening fails, the write is skipped.
                                            if ((DevicePtr = HID_Basic.openMyDevice_Read(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.VID_GM31WD, DataCenter._MainWindow.Device_Mouse_GM31_GM31W.PID_GM31WD, 1, 0, 1)) != IntPtr.Zero)
                                            {
                                                HID_Basic.WriteDeviceOutput(DevicePtr, sendbuffer, 65);
                                            }

                                            // The reply lands in readbuffer, and bytes 1 and 2 of
                                            // it are what the loop below compares with the
                                            // request.
                                            HID_Basic.ReadDeviceInput(DevicePtr, readbuffer, 65);

                                            System.Threading.Thread.Sleep(10);

                                            // t counts retries: the request is sent again until
                                            // the reply echoes 0x0F, 0x20 in bytes 1 and 2. After
                                            // 100 retries of about 10 ms each, plus I/O time, the
                                            // loop gives up and the bytes from the last read are
                                            // used as they are.
                                            int t = 0;
                                            while (readbuffer[1] != 0x0F || readbuffer[2] != 0x20)
                                            {
                                                Array.Clear(sendbuffer, 0, 65);

                                                sendbuffer[1] = 0x0F;
                                                sendbuffer[2] = 0x20;

                                                if ((DevicePtr = HID_Basic.openMyDevice_Read(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.VID_GM31WD, DataCenter._MainWindow.Device_Mouse_GM31_GM31W.PID_GM31WD, 1, 0, 1)) != IntPtr.Zero)
                                                {
                                                    HID_Basic.WriteDeviceOutput(DevicePtr, sendbuffer, 65);
                                                }

                                                HID_Basic.ReadDeviceInput(DevicePtr, readbuffer, 65);

                                                System.Threading.Thread.Sleep(10);
                                                t++;
                                                if (t >= 100)
                                                {
                                                    break;
                                                }
                                            }

                                            // Bytes 5 to 8 of the reply are kept under the names
                                            // left, right, up and down and sent back unchanged in
                                            // the next request.
                                            byte left = readbuffer[5];
                                            byte right = readbuffer[6];
                                            byte up = readbuffer[7];
                                            byte down = readbuffer[8];

                                            // When all four bytes are zero, the second request and
                                            // the battery polling are skipped and no card is
                                            // updated.
                                            if (left != 0 || right != 0 || up != 0 || down != 0)
                                            {
                                                Array.Clear(sendbuffer, 0, 65);
                                                Array.Clear(readbuffer, 0, 65);

                                                // The second request, 0x0F, 0x29, carries the four
                                                // bytes from the reply in the same positions 5 to 8;
                                                // its reply is read but not checked.
                                                sendbuffer[1] = 0x0F;
                                                sendbuffer[2] = 0x29;

                                                sendbuffer[5] = left;
                                                sendbuffer[6] = right;
                                                sendbuffer[7] = up;
                                                sendbuffer[8] = down;

                                                if ((DevicePtr = HID_Basic.openMyDevice_Read(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.VID_GM31WD, DataCenter._MainWindow.Device_Mouse_GM31_GM31W.PID_GM31WD, 1, 0, 1)) != IntPtr.Zero)
                                                {
                                                    HID_Basic.WriteDeviceOutput(DevicePtr, sendbuffer, 65);
                                                }

                                                HID_Basic.ReadDeviceInput(DevicePtr, readbuffer, 65);

                                                System.Threading.Thread.Sleep(10);

                                                // OR_Ok ends the loop on success and reboundtime
                                                // counts failed reads. Example: battery reads 0 on
                                                // the first three passes and 80 on the fourth, so
                                                // reboundtime stops at 3, OR_Ok turns true and the
                                                // loop ends after one more 500 ms sleep.
                                                bool OR_Ok = false;
                                                int reboundtime = 0;

                                                // The battery is polled every 500 ms until it reads
                                                // above zero, for at most 10 failed reads, which is
                                                // about five seconds.
                                                while (OR_Ok == false)
                                                {
                                                    // After each GetBattery_Outside(true) call the
                                                    // battery field of the device object is logged as a
                                                    // number and then tested.
                                                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetBattery_Outside(true);

                                                    DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery.ToString());

                                                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 0)
                                                    {
                                                        OR_Ok = true;
                                                    }
                                                    else
                                                    {
                                                        reboundtime++;
                                                    }

                                                    if (reboundtime >= 10)
                                                    {
                                                        break;
                                                    }

                                                    System.Threading.Thread.Sleep(500);
                                                }

                                                // Tested again after the loop because the loop also
                                                // ends through the failure count; only a positive
                                                // reading reaches the device cards.
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 0)
                                                {
                                                    DataCenter._MainWindow.Dispatcher.Invoke(() =>
                                                    {
                                                        // Runs on the main window's dispatcher because the
                                                        // cards are UI elements. The foreach casts every
                                                        // child of UC_DeviceCardPanel to UC_DeviceCard, so
                                                        // the panel must hold only such cards, and only
                                                        // cards for a mouse of type GM31W_Dongle get the
                                                        // battery level and charging flag.
                                                        if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count > 0)
                                                        {
                                                            foreach (UC_DeviceCard _UC_DeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                                            {
                                                                if (_UC_DeviceCard.DeviceType == MainWindow.EnumDeviceType.Mouse && _UC_DeviceCard.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                                                                {
                                                                    _UC_DeviceCard.SetBattery(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery, DataCenter._MainWindow.Device_Mouse_GM31_GM31W.bCharging);
                                                                }
                                                            }
                                                        }
                                                    });
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure in the exchange or the polling is logged
                                            // under the F23 label and ends the worker; this
                                            // happens on the worker thread, apart from the hook
                                            // call.
                                            DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : F23 - Get GM31W Dongle Battery\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                                        }
                                        });
                                    }
                                }
                                break;
                            // Code 135 toggles lighting for the current mouse type, but only when
                            // that type's page object exists and is the page shown in
                            // UserControl_DevicePage. A press that comes within about 300 ms of
                            // the last accepted one, by the test below, is ignored.
                            case 135:
                                {
                                    switch (DataCenter._MainWindow.MouseType)
                                    {
                                        case MainWindow.EnumMouseType.GM31:
                                        case MainWindow.EnumMouseType.GM31W_Mouse:
                                        case MainWindow.EnumMouseType.GM31W_Dongle:
                                            {
                                                // Read before the page check; it is stored in
                                                // Hotkey_In only when the press is accepted.
                                                DateTime Hotkey = DateTime.Now;

                                                if (DataCenter._GM31_GM31W != null && DataCenter._MainWindow.UserControl_DevicePage == DataCenter._GM31_GM31W)
                                                {
                                                    // Repeat test on minute, second and millisecond
                                                    // only. Example: last accepted at 10:15:20.100 and
                                                    // now 10:15:20.350 gives the same minute and second
                                                    // and 250 ms, a repeat; last at 20.900 and now
                                                    // 21.100 gives a second difference of 1 and 100 +
                                                    // 1000 - 900 = 200, also a repeat; now 21.300 gives
                                                    // 400 and the press is accepted.
                                                    if (((Hotkey.Minute == Hotkey_In.Minute) && (Hotkey.Second == Hotkey_In.Second) && ((Hotkey.Millisecond - Hotkey_In.Millisecond) <= 300)) ||
                                                        ((Hotkey.Minute == Hotkey_In.Minute) && ((Hotkey.Second - Hotkey_In.Second) <= 1) && ((Hotkey.Millisecond + 1000 - Hotkey_In.Millisecond) <= 300)))
                                                    {
                                                        // This break leaves the switch on MouseType, so a
                                                        // repeated press also skips the log line after the
                                                        // if; the other mouse cases log before their test
                                                        // and so record every press.
                                                        break;
                                                    }

                                                    // Recorded only after the repeat test passes, so a
                                                    // burst of presses is measured from the last
                                                    // accepted press, not from the last press seen.
                                                    Hotkey_In = Hotkey;

                                                    // If no lighting pass is marked as running, one is
                                                    // started and repeated while Re_Illumination stays
                                                    // true; if one is already marked as running, this
                                                    // press only sets Re_Illumination so that loop makes
                                                    // another pass. The loop can end only when
                                                    // Illumination leaves Re_Illumination false, or by
                                                    // an exception.
                                                    if (!DataCenter._GM31_GM31W.Illumination_Status)
                                                    {
                                                        DataCenter._GM31_GM31W.Illumination();

                                                        while (DataCenter._GM31_GM31W.Re_Illumination)
                                                        {
                                                            DataCenter._GM31_GM31W.Illumination();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        DataCenter._GM31_GM31W.Re_Illumination = true;
                                                    }
                                                }
                                                DataCenter._MainWindow.ProgramLogMessagePrint("GM31/GM31W - F24");
                                            }
                                            break;
                                        // The same repeat test in negated form: an accepted press
                                        // runs the body and records Hotkey_In, while a repeat
                                        // simply falls through to the break.
                                        case MainWindow.EnumMouseType.GM51:
                                            {
                                                DataCenter._MainWindow.ProgramLogMessagePrint("GM51 - F24");
                                                DateTime Hotkey = DateTime.Now;

                                                if (DataCenter._GM51 != null && DataCenter._MainWindow.UserControl_DevicePage == DataCenter._GM51)
                                                {
                                                    if (!(((Hotkey.Minute == Hotkey_In.Minute) && (Hotkey.Second == Hotkey_In.Second) && ((Hotkey.Millisecond - Hotkey_In.Millisecond) <= 300)) ||
                                                        ((Hotkey.Minute == Hotkey_In.Minute) && ((Hotkey.Second - Hotkey_In.Second) <= 1) && ((Hotkey.Millisecond + 1000 - Hotkey_In.Millisecond) <= 300))))
                                                    {
                                                        Hotkey_In = Hotkey;

                                                        if (!DataCenter._GM51.Illumination_Status)
                                                        {
                                                            DataCenter._GM51.Illumination();

                                                            while (DataCenter._GM51.Re_Illumination)
                                                            {
                                                                DataCenter._GM51.Illumination();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            DataCenter._GM51.Re_Illumination = true;
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                        case MainWindow.EnumMouseType.GM51W_Mouse:
                                        case MainWindow.EnumMouseType.GM51W_Dongle:
                                            {
                                                DataCenter._MainWindow.ProgramLogMessagePrint("GM51W - F24");
                                                DateTime Hotkey = DateTime.Now;

                                                if (DataCenter._GM51W != null && DataCenter._MainWindow.UserControl_DevicePage == DataCenter._GM51W)
                                                {
                                                    if (!(((Hotkey.Minute == Hotkey_In.Minute) && (Hotkey.Second == Hotkey_In.Second) && ((Hotkey.Millisecond - Hotkey_In.Millisecond) <= 300)) ||
                                                        ((Hotkey.Minute == Hotkey_In.Minute) && ((Hotkey.Second - Hotkey_In.Second) <= 1) && ((Hotkey.Millisecond + 1000 - Hotkey_In.Millisecond) <= 300))))
                                                    {
                                                        Hotkey_In = Hotkey;

                                                        // Here bFeedback is set for the length of the
                                                        // lighting loop, and afterwards this code itself
                                                        // sets Illumination_Status and bFeedback back to
                                                        // false; the GM31 and GM51 cases do neither.
                                                        if (!DataCenter._GM51W.Illumination_Status)
                                                        {
                                                            DataCenter._GM51W.bFeedback = true;
                                                            DataCenter._GM51W.Illumination();

                                                            while (DataCenter._GM51W.Re_Illumination)
                                                            {
                                                                DataCenter._GM51W.Illumination();
                                                            }
                                                            DataCenter._GM51W.Illumination_Status = false;
                                                            DataCenter._GM51W.bFeedback = false;
                                                        }
                                                        else
                                                        {
                                                            DataCenter._GM51W.Re_Illumination = true;
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                        // Same sequence as the wireless branch above, with
                                        // bFeedback and the final reset to false, run against the
                                        // VERSA300Elite page object.
                                        case MainWindow.EnumMouseType.VERSA300Elite_Mouse:
                                        case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                                            {
                                                DataCenter._MainWindow.ProgramLogMessagePrint("VERSA300Elite - F24");
                                                DateTime Hotkey = DateTime.Now;

                                                if (DataCenter._VERSA300Elite != null && DataCenter._MainWindow.UserControl_DevicePage == DataCenter._VERSA300Elite)
                                                {
                                                    if (!(((Hotkey.Minute == Hotkey_In.Minute) && (Hotkey.Second == Hotkey_In.Second) && ((Hotkey.Millisecond - Hotkey_In.Millisecond) <= 300)) ||
                                                        ((Hotkey.Minute == Hotkey_In.Minute) && ((Hotkey.Second - Hotkey_In.Second) <= 1) && ((Hotkey.Millisecond + 1000 - Hotkey_In.Millisecond) <= 300))))
                                                    {
                                                        Hotkey_In = Hotkey;

                                                        if (!DataCenter._VERSA300Elite.Illumination_Status)
                                                        {
                                                            DataCenter._VERSA300Elite.bFeedback = true;
                                                            DataCenter._VERSA300Elite.Illumination();

                                                            while (DataCenter._VERSA300Elite.Re_Illumination)
                                                            {
                                                                DataCenter._VERSA300Elite.Illumination();
                                                            }
                                                            DataCenter._VERSA300Elite.Illumination_Status = false;
                                                            DataCenter._VERSA300Elite.bFeedback = false;
                                                        }
                                                        else
                                                        {
                                                            DataCenter._VERSA300Elite.Re_Illumination = true;
                                                        }
                                                    }
                                                }

                                            }
                                            break;
                                        // And once more for the second VERSA300Elite family's page
                                        // object; the repeat test and Hotkey_In are the same ones
                                        // every branch of code 135 uses.
                                        case MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse:
                                        case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
                                            {
                                                DataCenter._MainWindow.ProgramLogMessagePrint("VERSA300Elite MLG - F24");
                                                DateTime Hotkey = DateTime.Now;

                                                if (DataCenter._VERSA300Elite_MLG != null && DataCenter._MainWindow.UserControl_DevicePage == DataCenter._VERSA300Elite_MLG)
                                                {
                                                    if (!(((Hotkey.Minute == Hotkey_In.Minute) && (Hotkey.Second == Hotkey_In.Second) && ((Hotkey.Millisecond - Hotkey_In.Millisecond) <= 300)) ||
                                                        ((Hotkey.Minute == Hotkey_In.Minute) && ((Hotkey.Second - Hotkey_In.Second) <= 1) && ((Hotkey.Millisecond + 1000 - Hotkey_In.Millisecond) <= 300))))
                                                    {
                                                        Hotkey_In = Hotkey;

                                                        if (!DataCenter._VERSA300Elite_MLG.Illumination_Status)
                                                        {
                                                            DataCenter._VERSA300Elite_MLG.bFeedback = true;
                                                            DataCenter._VERSA300Elite_MLG.Illumination();

                                                            while (DataCenter._VERSA300Elite_MLG.Re_Illumination)
                                                            {
                                                                DataCenter._VERSA300Elite_MLG.Illumination();
                                                            }
                                                            DataCenter._VERSA300Elite_MLG.Illumination_Status = false;
                                                            DataCenter._VERSA300Elite_MLG.bFeedback = false;
                                                        }
                                                        else
                                                        {
                                                            DataCenter._VERSA300Elite_MLG.Re_Illumination = true;
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached for every event except a blocked 91/92 press, including negative codes,
            // codes with no case and events whose handling threw.
            IntPtr result = IntPtr.Zero;
            try
            {
                // The result of CallNextHookEx is returned unchanged; if the call itself throws,
                // the callback returns zero.
                result = CallNextHookEx(hhook, code, (int)wParam, lParam);
            }
            catch
            {

            }

            return result;
        }
        /// <summary>
        /// Removes the global hook when hhook holds a handle; once removed, hookProc is no longer
        /// called for key events.
        /// </summary>
        public void UnHook()
        {
            if (hhook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hhook);
            }
        }

        #region Hook_Import_System_Dll
        /// <summary>
        /// Native import used by ProcessSetHook; the delegate argument is marshaled to a function
        /// pointer that stays usable only while the delegate object is reachable, which is why
        /// _proc is a field.
        /// </summary>
        [DllImportAttribute("user32.dll", EntryPoint =
        "SetWindowsHookEx")]
        private static extern IntPtr SetWindowsHookEx(int idHook,
        LowLevelKeyboardProc callback, IntPtr hInstance, uint
        threadId);
        /// <summary>
        /// Native import used by UnHook; its parameter receives the hook handle despite its name.
        /// </summary>
        [DllImportAttribute("user32.dll", EntryPoint =
        "UnhookWindowsHookEx")]
        private static extern bool UnhookWindowsHookEx(IntPtr
        hInstance);
        /// <summary>
        /// Native import used at the end of hookProc to hand each event to the next hook; wParam is
        /// passed as an int here.
        /// </summary>
        [DllImportAttribute("user32.dll", EntryPoint =
        "CallNextHookEx")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook,
        int nCode, int wParam, IntPtr lParam);

        [DllImportAttribute("kernel32.dll", EntryPoint =
        "LoadLibrary")]
        private static extern IntPtr LoadLibrary(string
        lpFileName);

        #endregion
        /// <summary>
        /// SetLastError = true lets a failure code from this call be read with
        /// Marshal.GetLastWin32Error; ProcessSetHook uses the returned handle as the hook's module.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto,
        SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string
        lpModuleName);
        /// <summary>
        /// Managed form of the low-level keyboard callback: the hook code, the message id in wParam
        /// and a pointer to the key record in lParam; hookProc matches it.
        /// </summary>
        private delegate IntPtr LowLevelKeyboardProc(int nCode,
        IntPtr wParam, IntPtr lParam);

        private void ProcessLoading()
        {
            DataCenter._Device.Dispatcher.InvokeAsync(() =>
            {
            });
        }

        /// <summary>
        /// Merges the language dictionary for DataCenter.PlatformInfo.DisplayLCID into the
        /// application's merged dictionaries, with 1033 as the fallback when that file can't be
        /// loaded. When a language dictionary is already merged and the reload succeeds, it is
        /// replaced in place, so repeated calls don't stack dictionaries and its position, which
        /// sets its precedence among the merged dictionaries, is kept.
        /// </summary>
        public void SetLanguageDictionary()
        {
            // The LCID is kept in usSystemDefaultLangID and becomes the file name of the first
            // dictionary tried.
            usSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID; //系统预设语言

            ResourceDictionary langRd = new ResourceDictionary();
            ResourceDictionary currentLangRD = new ResourceDictionary();

            try
            {
                // Setting Source loads the dictionary at once, so a missing file throws here.
                // Example: LCID 1033 gives the pack URI ending in Langs/1033.xaml; for an LCID
                // with no file, the catch loads 1033.xaml instead.
                langRd.Source = new Uri(string.Format("pack://application:,,,/UC_Gaming Gear;Component/Langs/{0}.xaml", usSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {

                // If the fallback fails as well, langRd keeps a null Source and nothing is merged
                // below.
                try
                {
                    langRd.Source = new Uri("pack://application:,,,/UC_Gaming Gear;Component/Langs/1033.xaml", UriKind.RelativeOrAbsolute);

                }
                catch (Exception)
                {

                }
            }

            if (currentLangRD.Source != null)
                this.Resources.MergedDictionaries.Add(currentLangRD);
            if (langRd.Source != null)
            {
                try
                {
                    //检查是否资源列表是否原本就包含该对象【当前语言文件】，存在则替换，原本就存在则使用当前语言文件重新替换该值
                    int index = -1;
                    // First finds the earliest merged dictionary whose Source contains the
                    // language folder prefix; when none exists, First throws and the catch below
                    // appends langRd.
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(
                        X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Gaming Gear;Component/Langs/")));

                    if (index != -1)
                    {
                        ResourceDictionary x = new ResourceDictionary();
                        // The replacement is loaded again from DisplayLCID rather than reusing
                        // langRd, so if that file is missing this throws, the catch appends
                        // langRd, and the old language dictionary also stays in the list.
                        x.Source = new Uri(string.Format("pack://application:,,,/UC_Gaming Gear;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute);
                        // Assigning by index swaps the dictionary in place, keeping its position
                        // and so its precedence relative to the other merged dictionaries.
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = x;
                    }
                    else
                    {
                        System.Windows.Application.Current.Resources.MergedDictionaries.Add(langRd);
                    }

                }
                catch
                {
                    // Reached when no language dictionary was merged yet, or when the lookup or
                    // the reload threw; langRd is then appended at the end of the list.
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(langRd);
                }
            }
        }

        /// <summary>
        /// Forwards the language reset to whichever of DataCenter's _GH61, _GH50W and _GH40ENC
        /// objects exist; an exception from one skips those after it and is swallowed.
        /// </summary>
        public void ResetLang()
        {
            try
            {
                if (DataCenter._GH61 != null)
                {
                    DataCenter._GH61.ResetLang();
                }

                if (DataCenter._GH50W != null)
                {
                    DataCenter._GH50W.ResetLang();
                }

                if (DataCenter._GH40ENC != null)
                {
                    DataCenter._GH40ENC.ResetLang();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Forwards a style change to DataCenter._GH5070 when it exists; any exception from it is
        /// swallowed.
        /// </summary>
        public void ResetStyle()
        {
            try
            {
                if (DataCenter._GH5070 != null)
                {
                    DataCenter._GH5070.ResetStyleChange();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts the loading thread the first time the control loads; the flag keeps later Loaded
        /// events from starting it again.
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {


            if (!bFirstTimeLoadMLData)
            {
                // ProcessLoading runs on a background thread at AboveNormal priority, so the
                // Loaded handler returns at once.
                ThreadStartHelper.Start(ProcessLoading, ThreadPriority.AboveNormal, true);

                bFirstTimeLoadMLData = true;
            }
        }

        /// <summary>
        /// Starts threads without carrying the caller's ExecutionContext, so values held in that
        /// context, such as AsyncLocal data, do not flow to the new thread.
        /// </summary>
        internal static class ThreadStartHelper
        {
            /// <summary>
            /// Returns the started thread; the callers in this class ignore it.
            /// </summary>
            internal static Thread Start(ThreadStart start, ThreadPriority priority = ThreadPriority.Normal, bool isBackground = true)
            {
                // suppressedByUs records whether SuppressFlow succeeded, so Undo runs only for a
                // suppression this call made; SuppressFlow throws when flow is already suppressed
                // on this thread, and then there is nothing of ours to undo.
                var suppressed = default(AsyncFlowControl);
                var suppressedByUs = false;

                try
                {
                    // The thread is created and started while flow is suppressed, because
                    // Thread.Start is where the current context would be captured.
                    suppressed = ExecutionContext.SuppressFlow();
                    suppressedByUs = true;

                    // isBackground defaults to true, so these threads don't keep the process
                    // alive. Priority defaults to Normal; SetHook and UserControl_Loaded pass
                    // AboveNormal, while the battery worker of code 134 uses the defaults.
                    var newThread = new Thread(start)
                    {
                        IsBackground = isBackground,
                        Priority = priority
                    };
                    newThread.Start();
                    return newThread;
                }
                finally
                {
                    // Undo has to run on the thread that suppressed flow; the finally block keeps
                    // that true whether Start succeeds or throws.
                    if(suppressedByUs)
                    {
                        suppressed.Undo();
                    }
                }
            }
        }
        /// <summary>
        /// Passes the call straight to DataCenter._MainWindow.WndProc_S3S4, so the main window must
        /// exist, which means MainEntry has to have run first.
        /// </summary>
        public void WndProc_S3S4()
        {
            DataCenter._MainWindow.WndProc_S3S4();
        }
    }

}
