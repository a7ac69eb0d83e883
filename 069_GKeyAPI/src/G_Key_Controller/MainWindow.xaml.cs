/*
 * Runs a background controller for a board-specific hotkey. At construction it loads localized
 * strings, checks the machine through BIOS registry text, a WMI model query and a device list
 * file, then initializes the native API library and registers for its event; any failed step ends
 * the process with exit code 0. Once running, a dedicated thread polls GetEventCode about once per
 * millisecond and, on code 221, does the action chosen in the registry: it steps the lighting
 * style to the next enabled one, or it launches one of five stored programs. The window's controls
 * edit those choices, and bt_EnableData_Click saves them under G_Key_Controller_RegPath and sets
 * Apply to 1. A callback registered with G_Key_API.C_Watcher reloads the controls and saves a
 * profile when Apply is 1, so the registry is the state shared by the UI, the polling thread and
 * that callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace G_Key_Controller
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        #region -- 0. 底層 --

        #region > DLL IMPORT

        #region # G-Key-Controller.dll

        /// <summary>
        /// These are entry points of API_G_Key_Controller.dll. The code treats a return of 0 from
        /// InitializeCOM and NotifyEvent as success, polls GetEventCode from a worker thread, calls
        /// ClearEventCode after handling an event, and calls FreeCOM only once InitializeCOM has
        /// succeeded.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("API_G_Key_Controller.dll", EntryPoint = "InitializeCOM", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern int InitializeCOM();

        [System.Runtime.InteropServices.DllImport("API_G_Key_Controller.dll", EntryPoint = "FreeCOM", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern void FreeCOM();

        [System.Runtime.InteropServices.DllImport("API_G_Key_Controller.dll", EntryPoint = "NotifyEvent", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern int NotifyEvent();

        /// <summary>
        /// Thread_G_Key_Timer calls this about once per millisecond; only the value 221 triggers an
        /// action.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("API_G_Key_Controller.dll", EntryPoint = "GetEventCode", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern int GetEventCode();

        /// <summary>
        /// Called after each handled event, following a 500 ms pause; its return value overwrites
        /// EventCode.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("API_G_Key_Controller.dll", EntryPoint = "ClearEventCode", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern int ClearEventCode();

        #endregion # G-Key-Controller.dll

        #region # User32.dll

        /// <summary>
        /// Standard Win32 call. With SWP_NOSIZE the cx and cy arguments are ignored, but x and y
        /// still apply because SWP_NOMOVE is not passed.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SetWindowPos(IntPtr hwnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int BringWindowToTop(IntPtr hwnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int GetWindowRect(IntPtr hwnd, out System.Windows.Rect IpRect);

        #endregion # User32.dll

        #endregion > DLL IMPORT

        /// <summary>
        /// Set only after InitializeCOM returns 0; it gates every FreeCOM call, so the native
        /// library is released only if it was initialized.
        /// </summary>
        bool is_API_Initial = false;

        /// <summary>
        /// Holds the last value returned by GetEventCode or ClearEventCode; both are called on the
        /// polling thread.
        /// </summary>
        int EventCode = 0;

        /// <summary>
        /// Base directory of the running application; it is passed to C_Log.Init as the parent of
        /// the log folder.
        /// </summary>
        readonly string G_Key_Log_Folder = AppDomain.CurrentDomain.BaseDirectory;
        bool DebugMode = true;

        /// <summary>
        /// 0 when no watcher callback is running and 1 while one is. It is swapped atomically in
        /// MAG_Trident_S_5M_Watcher_EventArrived, so overlapping events are dropped rather than
        /// queued.
        /// </summary>
        int Interlock_MAG_Trident_S_5M = 0;
        object Lock_MAG_Trident_S_5M = new object();

        /// <summary>
        /// Worker that runs Thread_G_Key_Timer. It is created only after NotifyEvent succeeds, so
        /// it can still be null when the window closes.
        /// </summary>
        Thread Thread_G_Key_Controller_Timer;

        /// <summary>
        /// These names are joined into the registry paths below.
        /// </summary>
        public static string MasterProject_Name = "Gaming Gear";
        public static string Project_Name = "G Key Controller";
        public static string Module_Name = "MAG Trident S 5M";

        /// <summary>
        /// GetDataFromMysticLight reads the values AllSyncChan, CurrentAllSyncStyleIndex and
        /// SettingData under this path.
        /// </summary>
        public static string MysticLightData_RegPath = @"\Component\Mystic Light\LED";
        /// <summary>
        /// Built by concatenation; for example G_Key_Controller_RegPath becomes \Component\Gaming
        /// Gear\G Key Controller\MAG Trident S 5M. Static initializers run in declaration order, so
        /// the three name fields must stay above these lines.
        /// </summary>
        public static string MysticLightSync_RegPath = @"\Component\" + MasterProject_Name + @"\" + Project_Name + @"\MysticLightSync";
        public static string G_Key_Controller_RegPath = @"\Component\" + MasterProject_Name + @"\" + Project_Name + @"\" + Module_Name;
        #endregion -- 0. 底層 --

        #region -- 1. 操作物件設置 --

        /// <summary>
        /// Win32 z-order handles and SetWindowPos flags. HWND_TOPMOST (-1) with SWP_NOSIZE is the
        /// pair used when raising a launched program.
        /// </summary>
        public IntPtr HWND_TOP = (IntPtr)0;
        public IntPtr HWND_TOPMOST = new IntPtr(-1);
        public IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        public int SWP_NOSIZE = 0x0001;
        public int SWP_SHOWWINDOW = 0x0040;

        #region > 視窗

        /// <summary>
        /// 主視窗
        /// </summary>
        public MainWindow()
        {
            // Must run first, so the named controls exist before CallInitDLL fills them from the
            // registry.
            InitializeComponent();

            // Runs before CallInitDLL, so TryFindResource can find the localized notice and
            // tooltip strings used later.
            LoadResourceXAML();

            // May end the process through Environment.Exit(0) before the window is ever shown, if
            // the machine or native API checks fail.
            CallInitDLL();
        }

        void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // FreeCOM is guarded by is_API_Initial; an exception from the native call is
                // caught and only logged.
                if (is_API_Initial) FreeCOM();
                G_Key_API.C_Log.Print("Free DLL : Success");
            }
            catch
            {
                G_Key_API.C_Log.Print("Free DLL : Failed");
            }

            // Stops the polling thread, whose loop never ends by itself. The field is null when
            // startup stopped before NotifyEvent succeeded.
            if (Thread_G_Key_Controller_Timer != null) Thread_G_Key_Controller_Timer.Abort();

            // Ends the whole process, including any watcher or thread still running, instead of
            // letting the window close normally.
            System.Environment.Exit(0);
        }
        #endregion > 視窗

        #region > 加載XAML

        void LoadResourceXAML()
        {
            // Matching dictionaries are collected first and removed in a second loop, because
            // removing items from MergedDictionaries while enumerating it would invalidate the
            // enumerator.
            List<ResourceDictionary> MapReULListResources = new List<ResourceDictionary>();

            foreach (ResourceDictionary rd in Application.Current.Resources.MergedDictionaries)
                if (rd.Source.ToString().Contains("pack://application:,,,/G_Key_Controller;Component/"))
                    MapReULListResources.Add(rd);

            for (int i = 0; i < MapReULListResources.Count; i++)
                Application.Current.Resources.MergedDictionaries.Remove(MapReULListResources[i]);

            ResourceDictionary MapReULDictionary = new ResourceDictionary();
            try
            {
                // The dictionary is chosen by the UI culture's numeric LCID; for example, 1033
                // gives MultiLang/1033.xaml. Setting Source loads the file at once, so a missing
                // file throws here and the 1033 dictionary is used instead.
                MapReULDictionary.Source = new Uri(string.Format("pack://application:,,,/G_Key_Controller;Component/MultiLang/{0}.xaml", System.Globalization.CultureInfo.CurrentUICulture.LCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                MapReULDictionary.Source = new Uri("pack://application:,,,/G_Key_Controller;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
            }
            // Added last, so TryFindResource in G_Key_Apply_Function and GetDataFromRegistryKey
            // resolves keys from it.
            Application.Current.Resources.MergedDictionaries.Add(MapReULDictionary);
        }

        ResourceDictionary ResDict_MultiLang;
        #endregion > 加載XAML

        #endregion -- 1. 操作物件設置 --

        #region -- 2. 初始化 --

        /// <summary>
        /// 初始化DLL
        /// </summary>
        void CallInitDLL()
        {
            //建立Log資料夾_初始化
            G_Key_API.C_Log.Init(G_Key_Log_Folder, "Log", "G_Key_Controller");

            //檢查是否為MSI MB
            string check_mb = G_Key_API.C_Registry.GetExternKeyValue(@"HARDWARE\Description\System\BIOS", "BaseBoardManufacturer");
            // First gate: the BIOS BaseBoardManufacturer value must equal PELRAVEL or contain
            // SyvaNo. An empty or absent value reaches the outer else, which logs and exits.
            if (!string.IsNullOrEmpty(check_mb) && (check_mb.Equals("PELRAVEL") || check_mb.Contains("SyvaNo")))
            {
                string MB_Product = "";

                // Second gate: the Model column of the first Win32_ComputerSystem row. With no
                // rows or no Model entry, MB_Product stays empty and the next check exits.
                var WMI_QueryResult = G_Key_API.EX_WMI.QueryCIMV2("SELECT Model FROM Win32_ComputerSystem");
                if (WMI_QueryResult.Count > 0)
                {
                    if (WMI_QueryResult[0].DictData.TryGetValue("Model", out object value))
                        MB_Product = value.ToString();
                }
                G_Key_API.C_Log.Print(string.Format("MB Product : {0}", MB_Product));

                if (!string.IsNullOrEmpty(MB_Product) && MB_Product.Contains("MAG B300 Trident S (MS-B936)"))
                {
                    // Third gate: the model must also be found in the content of a device list
                    // file under CommonApplicationData.
                    if (G_Key_API.C_File.GetFileContent_List(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Data\Gaming Gear_DeviceID.dat").Contains(MB_Product))
                    {
                        G_Key_API.C_Log.Print("Support G Key");
                        //呼叫InitializeCOM()，初始化與關閉COM、WMI
                        try
                        {
                            // Everything up to the end of this try block, including
                            // GetDataFromRegistryKey and StartWatcher, is covered by the catch
                            // below, so any exception during startup is logged and ends the
                            // process.
                            if (InitializeCOM() == 0)
                            {
                                is_API_Initial = true;
                                G_Key_API.C_Log.Print("Init DLL Sucessful");
                                //呼叫NotifyEvent()，註冊接收"root\wmi:WMIEvent"事件通知

                                if (NotifyEvent() == 0)
                                {
                                    // Stores the connected state as DWORD 1; the failure branch
                                    // writes 0 to the same value.
                                    G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "Is_WMI_Event_Connected", 1, RegistryValueKind.DWord);
                                    G_Key_API.C_Log.Print("NotifyEvent : Success");

                                    // The order matters. The controls are filled from the registry
                                    // before the watcher can call GetDataFromRegistryKey again,
                                    // and the polling thread starts last, once event registration
                                    // and UI state both exist.
                                    GetDataFromRegistryKey();
                                    G_Key_API.C_Watcher.StartWatcher(MAG_Trident_S_5M_Watcher_EventArrived);

                                    // The thread is not marked as background, so it would keep the
                                    // process alive by itself; Window_Closing aborts it and exits.
                                    Thread_G_Key_Controller_Timer = new Thread(Thread_G_Key_Timer);
                                    Thread_G_Key_Controller_Timer.Start();
                                }
                                else
                                {
                                    G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "Is_WMI_Event_Connected", 0, RegistryValueKind.DWord);
                                    G_Key_API.C_Log.Print("NotifyEvent : Failed");

                                    // On a failed registration, this checks the WmiAcpi service's
                                    // MofImagePath value. When it is set, the code only logs
                                    // whether that file exists. When it is unset, the code points
                                    // it at the first acpimof.dll found in C:\Windows, then in
                                    // System32, and otherwise only logs.
                                    string reg_ACPI_Path = G_Key_API.C_Registry.GetExternKeyValue(@"SYSTEM\CurrentControlSet\Services\WmiAcpi", "MofImagePath");
                                    if (!string.IsNullOrEmpty(reg_ACPI_Path))
                                    {
                                        if (System.IO.File.Exists(reg_ACPI_Path))
                                        {
                                            G_Key_API.C_Log.Print("acpimof exist");
                                        }
                                        else
                                        {
                                            G_Key_API.C_Log.Print("reg_ACPI_Path exist, acpimof dosen't exist");
                                        }
                                    }
                                    else
                                    {
                                        if (System.IO.File.Exists(@"C:\Windows\acpimof.dll"))
                                        {
                                            G_Key_API.C_Registry.SetExternKeyValue(@"SYSTEM\CurrentControlSet\Services\WmiAcpi", "MofImagePath", @"C:\Windows\acpimof.dll", RegistryValueKind.String);
                                            G_Key_API.C_Log.Print(@"Build reg_ACPI_Path : C:\Windows\acpimof.dll");
                                        }
                                        else if (System.IO.File.Exists(@"C:\Windows\System32\acpimof.dll"))
                                        {
                                            G_Key_API.C_Registry.SetExternKeyValue(@"SYSTEM\CurrentControlSet\Services\WmiAcpi", "MofImagePath", @"C:\Windows\System32\acpimof.dll", RegistryValueKind.String);
                                            G_Key_API.C_Log.Print(@"Build reg_ACPI_Path : C:\Windows\System32\acpimof.dll");
                                        }
                                        else
                                        {
                                            G_Key_API.C_Log.Print("reg_ACPI_Path doesn't exist, acpimof dosen't exist");
                                        }
                                    }

                                    // The process ends after this branch whatever the registry
                                    // outcome, so a newly written MofImagePath only affects a
                                    // later start.
                                    try
                                    {
                                        if (is_API_Initial) FreeCOM();
                                        G_Key_API.C_Log.Print("Free DLL : Success");
                                    }
                                    catch
                                    {
                                        G_Key_API.C_Log.Print("Free DLL : Failed");
                                    }
                                    System.Environment.Exit(0);
                                }
                            }
                            else
                            {
                                is_API_Initial = false;
                                G_Key_API.C_Log.Print("Init DLL Fail");
                                System.Environment.Exit(0);
                            }
                        }
                        catch (Exception ex)
                        {
                            G_Key_API.C_Log.Print("Init DLL Exception : " + ex.Message);
                            System.Environment.Exit(0);
                        }
                    }
                    else
                    {
                        // Each failed gate logs its own message and exits with code 0.
                        G_Key_API.C_Log.Print("Not Support G Key in List");
                        System.Environment.Exit(0);
                    }
                }
                else
                {
                    G_Key_API.C_Log.Print("Not Support G Key");
                    System.Environment.Exit(0);
                }
            }
            else
            {
                G_Key_API.C_Log.Print("Not PELRAVEL Product");
                System.Environment.Exit(0);
            }
        }
        /// <summary>
        /// Polls the native event code on the worker thread. G_Key_Apply_Function runs
        /// synchronously here, so polling pauses for at least 500 ms while an action is handled and
        /// its code is cleared.
        /// </summary>
        void Thread_G_Key_Timer()
        {
            while (true)
            {
                EventCode = GetEventCode();

                // Any other code, including 0, is ignored until the next poll.
                if (EventCode == 221)
                {
                    G_Key_Apply_Function();
                }

                Thread.Sleep(1);
            }
        }

        void G_Key_Apply_Function()
        {
            // Reads the mode saved by bt_EnableData_Click: 1 cycles the lighting style and 2
            // launches a stored program. Any other value does nothing, but the sleep and the clear
            // still run.
            int G_Key_Apply_Mode = G_Key_API.C_Registry.GetKeyIntValue(G_Key_Controller_RegPath, "G_Key_Apply");

            switch (G_Key_Apply_Mode)
            {
                case (byte)G_Key_Apply.MysticLight:

                    // An empty Version value means the lighting option is unavailable, and a
                    // notice is shown instead.
                    if (G_Key_API.C_Registry.GetKeyValue(@"\Component\Mystic Light", "Version") != "")
                    {
                        // The current sync mode and style index come from the registry data under
                        // MysticLightData_RegPath.
                        GetDataFromMysticLight(out bool IsAllSync, out int LedStyle);
                        if (IsAllSync)
                        {
                            string MysticLight_Sync_IsChecked = G_Key_API.C_Registry.GetKeyValue(G_Key_Controller_RegPath, "MysticLight_Sync_IsChecked");

                            if (MysticLight_Sync_IsChecked != "")
                            {
                                // Looks for the next enabled style after the current one with a
                                // substring test on the comma-separated list, and wraps to the
                                // first listed entry at the end. With list 0,2,4 and LedStyle 2,
                                // i=3 is not found and i=4 is, so LedStyle becomes 4. From 4,
                                // nothing matches up to the maximum, so it becomes 0. If LedStyle
                                // is already at the maximum, the loop body never runs and the same
                                // style is sent again.
                                for (int i = LedStyle + 1; i <= MaxStyleNumber_Sync; i++)
                                {
                                    if (MysticLight_Sync_IsChecked.Contains(i.ToString()))
                                    {
                                        LedStyle = i;
                                        break;
                                    }
                                    else if (i == MaxStyleNumber_Sync)
                                        LedStyle = Convert.ToByte(MysticLight_Sync_IsChecked.Split(',')[0]);
                                }
                            }
                        }
                        else
                        {
                            string MysticLight_IsChecked = G_Key_API.C_Registry.GetKeyValue(G_Key_Controller_RegPath, "MysticLight_IsChecked");

                            if (MysticLight_IsChecked != "")
                            {
                                // Same stepping for the non-synced list, bounded by MaxStyleNumber
                                // (9) instead of MaxStyleNumber_Sync (10).
                                for (int i = LedStyle + 1; i <= MaxStyleNumber; i++)
                                {
                                    if (MysticLight_IsChecked.Contains(i.ToString()))
                                    {
                                        LedStyle = i;
                                        break;
                                    }
                                    else if (i == MaxStyleNumber)
                                        LedStyle = Convert.ToByte(MysticLight_IsChecked.Split(',')[0]);
                                }
                            }
                        }
                        // Publishes the chosen mode and style under MysticLightSync_RegPath.
                        SendDataToMysticLight(IsAllSync, LedStyle);
                    }
                    else
                    {
                        // ServiceNotification shows the box on the active desktop without an owner
                        // window. The call blocks the polling thread until the box is dismissed.
                        MessageBox.Show(TryFindResource("T_G_Key_PopMessage_Notice_Install_Feature") as string, "G Key", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.ServiceNotification);
                    }
                    break;
                case (byte)G_Key_Apply.Shortcut:

                    string Shortcut_Path = G_Key_Controller_RegPath;
                    string TextBox_String = "MacroKeyPath";

                    // Selects which MacroKeyPathN value to launch. A stored 0 gives the name
                    // MacroKeyPath0, which bt_EnableData_Click never writes, so the existence
                    // check normally fails and the notice is shown.
                    int MacroKeyPath_Number = G_Key_API.C_Registry.GetKeyIntValue(G_Key_Controller_RegPath, "ShortCut_Apply");

                    string Data_String = G_Key_API.C_Registry.GetKeyValue(Shortcut_Path, TextBox_String + MacroKeyPath_Number.ToString());

                    if (System.IO.File.Exists(Data_String))
                    {
                        try
                        {
                            // Process.Start may return null or throw, and WaitForInputIdle throws
                            // for a process without a graphical message loop; the empty catch
                            // drops any such failure.
                            Process proc_2 = Process.Start(Data_String);
                            proc_2.WaitForInputIdle();
                            BringWindowToTop(proc_2.MainWindowHandle);
                            SetWindowPos(proc_2.Handle, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE);
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        MessageBox.Show(TryFindResource("T_G_Key_PopMessage_Notice_Shortcut_Location") as string, "G Key", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.ServiceNotification);
                    }
                    break;
                default:
                    break;
            }

            //延遲 Near 500ms，讓應用程式接受到訊息後再關閉
            System.Threading.Thread.Sleep(500);

            // Clears the code after the pause; the value ClearEventCode returns replaces EventCode
            // until the next poll.
            EventCode = ClearEventCode();
        }

        /// <summary>
        /// Copies registry state into the controls; it runs once at startup and again on the UI
        /// thread from the watcher callback. On first run it seeds defaults and saves them;
        /// otherwise it restores checkbox states from the stored JSON. It then refreshes the five
        /// path boxes, the selected slot, and whether the lighting option is available.
        /// </summary>
        void GetDataFromRegistryKey()
        {
            int Radiobtn_Choice_Mode = G_Key_API.C_Registry.GetKeyIntValue(G_Key_Controller_RegPath, "G_Key_Apply");

            // 1 selects the lighting radio button; 2, 0 or any unknown value selects the macro
            // button.
            switch (Radiobtn_Choice_Mode)
            {
                case (byte)G_Key_Apply.MysticLight:
                    rb_MysticLight.IsChecked = true;
                    break;
                case (byte)G_Key_Apply.Shortcut:
                    rb_MacroKey.IsChecked = true;
                    break;
                default:
                    rb_MacroKey.IsChecked = true;
                    break;
            }

            string EnableData = G_Key_API.C_Registry.GetKeyValue(G_Key_Controller_RegPath, "EnableData");

            // An empty EnableData value is treated as the first run.
            if (EnableData == "")
            {
                rb_SelectFile1.IsChecked = true;

                // Default for slot 1: a fixed executable under Program Files on the system drive,
                // kept in Tag only when the file exists. bt_EnableData_Click below saves this Tag
                // as MacroKeyPath1, and MacroKey_Path_Init then reads it back to fill Text and the
                // icon.
                string Path_GameStadium = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"Program Files\Game Stadium\GameStadium.exe";

                if (System.IO.File.Exists(Path_GameStadium))
                {
                    TextBox_FilePath1.Tag = Path_GameStadium;
                }
                else
                {
                    TextBox_FilePath1.Tag = "";
                }

                checkBox_MysticLight_Sync_Off.IsChecked = true;
                checkBox_MysticLight_Sync_Rainbow.IsChecked = true;
                checkBox_MysticLight_Sync_ColorShift.IsChecked = true;
                checkBox_MysticLight_Sync_Lapped.IsChecked = true;
                checkBox_MysticLight_Sync_Sequence.IsChecked = true;

                checkBox_MysticLight_Off.IsChecked = true;
                checkBox_MysticLight_Default.IsChecked = true;
                checkBox_MysticLight_Steady.IsChecked = true;
                checkBox_MysticLight_Breathing.IsChecked = true;
                checkBox_MysticLight_Rainbow.IsChecked = true;

                // Saves the defaults through the same path as the button. That call ends by
                // writing Apply = 1, and the next line overwrites it with 0, so the watcher
                // callback, which acts only on 1, does not treat the seeding as a pending change.
                bt_EnableData_Click(null, null);
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "Apply", 0, RegistryValueKind.DWord);
            }
            else
            {
                try
                {
                    // EnableData is a JSON object whose keys are the strings GetIndexString builds
                    // from each checkbox Tag. A checkbox with no stored key keeps its state. A
                    // parse or cast failure is swallowed and leaves the remaining checkboxes
                    // unchanged.
                    var deserializedResult = new JavaScriptSerializer().Deserialize<Dictionary<string, bool>>(EnableData);

                    foreach (var CheckBox_GridChild in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
                    {
                        if (deserializedResult.ContainsKey(GetIndexString((string)CheckBox_GridChild.Tag)))
                        {
                            CheckBox_GridChild.IsChecked = deserializedResult[GetIndexString((string)CheckBox_GridChild.Tag)];
                        }
                    }

                    foreach (var CheckBox_GridChild in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
                    {
                        if (deserializedResult.ContainsKey(GetIndexString((string)CheckBox_GridChild.Tag)))
                        {
                            CheckBox_GridChild.IsChecked = deserializedResult[GetIndexString((string)CheckBox_GridChild.Tag)];
                        }
                    }
                }
                catch
                {

                }
            }

            // Each text box's Uid supplies its slot number, so the box for MacroKeyPath3 must
            // carry Uid 3.
            MacroKey_Path_Init(TextBox_FilePath1, image_Icon_SelectFile1);
            MacroKey_Path_Init(TextBox_FilePath2, image_Icon_SelectFile2);
            MacroKey_Path_Init(TextBox_FilePath3, image_Icon_SelectFile3);
            MacroKey_Path_Init(TextBox_FilePath4, image_Icon_SelectFile4);
            MacroKey_Path_Init(TextBox_FilePath5, image_Icon_SelectFile5);

            // Maps a stored slot of 1 to 5 to its radio button; 0 or any other value selects slot
            // 1.
            switch (G_Key_API.C_Registry.GetKeyIntValue(G_Key_Controller_RegPath, "ShortCut_Apply"))
            {
                case (byte)ShortCut_Apply.MacroKey1:
                    rb_SelectFile1.IsChecked = true;
                    break;
                case (byte)ShortCut_Apply.MacroKey2:
                    rb_SelectFile2.IsChecked = true;
                    break;
                case (byte)ShortCut_Apply.MacroKey3:
                    rb_SelectFile3.IsChecked = true;
                    break;
                case (byte)ShortCut_Apply.MacroKey4:
                    rb_SelectFile4.IsChecked = true;
                    break;
                case (byte)ShortCut_Apply.MacroKey5:
                    rb_SelectFile5.IsChecked = true;
                    break;
                default:
                    rb_SelectFile1.IsChecked = true;
                    break;
            }

            //Mystic Light OCX
            if (G_Key_API.C_Registry.GetKeyValue(@"\Component\Mystic Light", "Version") != "")
            {
                // An empty Version value disables the lighting choice and both style panels and
                // sets the localized notice as the tooltip. A non-empty value re-enables the radio
                // button and clears its tooltip, but leaves the panels as they are.
                rb_MysticLight.IsEnabled = true;
                rb_MysticLight.ToolTip = null;
            }
            else
            {
                rb_MysticLight.IsChecked = false;
                rb_MysticLight.IsEnabled = false;
                rb_MysticLight.ToolTip = TryFindResource("T_G_Key_PopMessage_Notice_Install_Feature") as string;

                StackPanel_EnableData_MysticLight_Sync.IsEnabled = false;
                StackPanel_EnableData_MysticLight.IsEnabled = false;
            }
        }

        /// <summary>
        /// Turns a Tag such as 1,2,0,0 into the key {"Level1":1,"Level2":2,"Level3":0,"Level4":0}
        /// by replacing the placeholder letters in order. A null Tag gives an empty string. A Tag
        /// with fewer than four fields throws on the missing index, and the catch returns the
        /// partly filled template; for example, 1,2 gives
        /// {"Level1":1,"Level2":2,"Level3":C,"Level4":D}.
        /// </summary>
        string GetIndexString(string str)
        {
            if (str == null)
                return "";

            string index = @"{""Level1"":A,""Level2"":B,""Level3"":C,""Level4"":D}";
            try
            {
                string[] str_split = str.Split(',');
                index = index.Replace("A", str_split[0].ToString());
                index = index.Replace("B", str_split[1].ToString());
                index = index.Replace("C", str_split[2].ToString());
                index = index.Replace("D", str_split[3].ToString());
            }
            catch
            {

            }

            return index;
        }
        /// <summary>
        /// Builds the same key format from four integers; for example, (9,1,0,0) gives
        /// {"Level1":9,"Level2":1,"Level3":0,"Level4":0}.
        /// </summary>
        string GetIndexString(int level1, int level2, int level3, int level4)
        {
            string index = @"{""Level1"":A,""Level2"":B,""Level3"":C,""Level4"":D}";
            index = index.Replace("A", level1.ToString());
            index = index.Replace("B", level2.ToString());
            index = index.Replace("C", level3.ToString());
            index = index.Replace("D", level4.ToString());

            return index;
        }
        #endregion -- 2. 初始化 --



        #region -- 3. 操作流程 --
        #region > Start Up Setting
        /// <summary>
        /// Reads MacroKeyPath plus the box's Uid, keeps the full path in Tag, and shows only the
        /// part after the last backslash, so C:\Tools\app.exe shows app.exe. A value without a
        /// backslash is shown whole, because LastIndexOf returns -1 and the substring starts at 0.
        /// The icon is loaded only if the file exists and is cleared otherwise.
        /// </summary>
        void MacroKey_Path_Init(TextBox textBox, Image image)
        {
            string Key_index = @"MacroKeyPath" + textBox.Uid;
            textBox.Tag = G_Key_API.C_Registry.GetKeyValue(G_Key_Controller_RegPath, Key_index);
            textBox.Text = G_Key_API.C_Registry.GetKeyValue(G_Key_Controller_RegPath, Key_index).Substring(G_Key_API.C_Registry.GetKeyValue(G_Key_Controller_RegPath, Key_index).LastIndexOf(@"\") + 1);
            if (System.IO.File.Exists(G_Key_API.C_Registry.GetKeyValue(G_Key_Controller_RegPath, Key_index)))
            {
                Get_File_Icon(textBox, image);
            }
            else
            {
                image.Source = null;
            }
        }
        /// <summary>
        /// Loads the shell icon for the path in Tag into the Image. The System.Drawing icon is
        /// disposed after the bitmap source is created, and any failure leaves the image unchanged.
        /// </summary>
        void Get_File_Icon(TextBox textBox, Image image)
        {
            try
            {
                var fileIcon = System.Drawing.Icon.ExtractAssociatedIcon((string)textBox.Tag);
                image.Source = Imaging.CreateBitmapSourceFromHIcon(fileIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                fileIcon.Dispose();
            }
            catch
            {

            }
        }

        #endregion > Start Up Setting

        #region > MysticLight

        //81-0-0_MysticLight_Off
        //81-1-0_MysticLight_Default
        //81-2-0_MysticLight_Steady
        //81-3-0_MysticLight_Breathing
        //81-4-0_MysticLight_Rainbow
        //81-5-0_MysticLight_Music
        //81-6-0_MysticLight_Flashing
        //81-7-0_MysticLight_DoubleFlashing
        //81-8-0_MysticLight_Random

        //91-0-0_MysticLight_Off
        //91-1-0_MysticLight_Rainbow
        //91-2-0_MysticLight_ColorShift
        //91-3-0_MysticLight_Lapped
        //91-4-0_MysticLight_Sequence
        //91-5-0_MysticLight_Music
        //91-6-0_MysticLight_Marquee
        //91-7-0_MysticLight_Breathing
        //91-8-0_MysticLight_Flashing
        //91-9-0_MysticLight_Steady

        static readonly string[] AnimatePaths = new string[] {
            "\\81-0-0_MysticLight_Off",
            "\\81-1-0_MysticLight_Default",
            "\\81-2-0_MysticLight_Steady",
            "\\81-3-0_MysticLight_Breathing",
            "\\81-4-0_MysticLight_Rainbow",
            "\\81-5-0_MysticLight_Music",
            "\\81-6-0_MysticLight_Flashing",
            "\\81-7-0_MysticLight_DoubleFlashing",
            "\\81-8-0_MysticLight_Random"
        };

        /// <summary>
        /// Entry i in each array has style number i as the middle number of its name.
        /// SendDataToMysticLight indexes these arrays with the stored style, so LedStyle must be 0
        /// to 8 for AnimatePaths and 0 to 9 for AnimatePaths_Sync.
        /// </summary>
        static readonly string[] AnimatePaths_Sync = new string[] {
            "\\91-0-0_MysticLight_Off",
            "\\91-1-0_MysticLight_Rainbow",
            "\\91-2-0_MysticLight_ColorShift",
            "\\91-3-0_MysticLight_Lapped",
            "\\91-4-0_MysticLight_Sequence",
            "\\91-5-0_MysticLight_Music",
            "\\91-6-0_MysticLight_Marquee",
            "\\91-7-0_MysticLight_Breathing",
            "\\91-8-0_MysticLight_Flashing",
            "\\91-9-0_MysticLight_Steady"
        };

        /// <summary>
        /// Upper bounds of the stepping loops in G_Key_Apply_Function, for the non-synced and
        /// synced lists respectively.
        /// </summary>
        const int MaxStyleNumber = 9;
        const int MaxStyleNumber_Sync = 10;

        /// <summary>
        /// Publishes the mode and style under MysticLightSync_RegPath. IsAllSync is stored as 1
        /// (synced) or 2 (not synced), the style index goes under a mode-specific value name, and a
        /// style name is derived from the path arrays.
        /// </summary>
        void SendDataToMysticLight(bool IsAllSync, int LedStyle)
        {
            string StyleString = "";
            int SetAllSync = IsAllSync ? 0x01 : 0x02;

            //Save to Reg
            G_Key_API.C_Registry.SetKeyValue(MysticLightSync_RegPath, "IsAllSync", SetAllSync, RegistryValueKind.DWord);
            if (IsAllSync)
            {
                G_Key_API.C_Registry.SetKeyValue(MysticLightSync_RegPath, "LedStyle_AllSync", LedStyle, RegistryValueKind.DWord);
            }
            else
            {
                G_Key_API.C_Registry.SetKeyValue(MysticLightSync_RegPath, "LedStyle_Trident_S", LedStyle, RegistryValueKind.DWord);
            }

            //StyleString
            if (IsAllSync)
            {
                // Takes the text after "MysticLight_", which is IndexOf plus 11 letters plus the
                // underscore. In \91-1-0_MysticLight_Rainbow, MysticLight starts at index 8, so
                // the substring from index 20 is Rainbow, stored as Rainbow_AllSync.
                StyleString = AnimatePaths_Sync[LedStyle].Substring(AnimatePaths_Sync[LedStyle].IndexOf("MysticLight") + 12) + "_AllSync";
            }
            else
            {
                StyleString = AnimatePaths[LedStyle].Substring(AnimatePaths[LedStyle].IndexOf("MysticLight") + 12);
            }

            G_Key_API.C_Registry.SetKeyValue(MysticLightSync_RegPath, "StyleString", StyleString, RegistryValueKind.String);

            // Pulses Apply to 2 and, 10 ms later, to 1, so the value changes even if it was
            // already 1 before the call.
            G_Key_API.C_Registry.SetKeyValue(MysticLightSync_RegPath, "Apply", 2, RegistryValueKind.DWord);

            System.Threading.Thread.Sleep(10);

            G_Key_API.C_Registry.SetKeyValue(MysticLightSync_RegPath, "Apply", 1, RegistryValueKind.DWord);
        }
        /// <summary>
        /// Starts as not synced with style 0. It becomes synced when any '|'-separated AllSyncChan
        /// entry names the board; the style is then CurrentAllSyncStyleIndex, or 0 if that value
        /// does not parse. Otherwise the style is the fifth comma field of the SettingData entry
        /// that names both board and module, and the last matching entry wins.
        /// </summary>
        void GetDataFromMysticLight(out bool IsAllSync, out int LedStyle)
        {
            IsAllSync = false;
            LedStyle = 0;
            string AllSyncChan = G_Key_API.C_Registry.GetKeyValue(MysticLightData_RegPath, "AllSyncChan");
            string[] AllSyncChan_Split = AllSyncChan.Split('|');
            for (int i = 0; i < AllSyncChan_Split.Count(); i++)
            {
                if (AllSyncChan_Split[i].Contains("MAG B300 Trident S"))
                {
                    IsAllSync = true;
                }
            }

            if (IsAllSync)
            {
                if (!(int.TryParse(G_Key_API.C_Registry.GetKeyValue(MysticLightData_RegPath, "CurrentAllSyncStyleIndex"), out int allSyncStyleIndex)))
                {
                    LedStyle = 0;
                }
                else
                {
                    LedStyle = allSyncStyleIndex;
                }
            }
            else
            {
                string SettingData = G_Key_API.C_Registry.GetKeyValue(MysticLightData_RegPath, "SettingData");
                string[] SettingData_Split = SettingData.Split('|');
                for (int i = 0; i < SettingData_Split.Count(); i++)
                {
                    if (SettingData_Split[i].Contains("MAG B300 Trident S,MAG Trident S 5M"))
                    {
                        // A matching entry needs at least five comma fields with a number in the
                        // fifth; otherwise this line throws out to the caller.
                        LedStyle = Convert.ToInt32(SettingData_Split[i].Split(',')[4]);
                    }
                }
            }
        }
        #endregion > MysticLight

        #region > MacroKey

        /// <summary>
        /// Each of these buttons opens the file dialog for its own slot's text box and icon.
        /// </summary>
        private void bt_SelectFile1_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(TextBox_FilePath1, image_Icon_SelectFile1);
        }
        private void bt_SelectFile2_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(TextBox_FilePath2, image_Icon_SelectFile2);
        }
        private void bt_SelectFile3_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(TextBox_FilePath3, image_Icon_SelectFile3);
        }
        private void bt_SelectFile4_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(TextBox_FilePath4, image_Icon_SelectFile4);
        }
        private void bt_SelectFile5_Click(object sender, RoutedEventArgs e)
        {
            GetMacroKeyPath(TextBox_FilePath5, image_Icon_SelectFile5);
        }

        /// <summary>
        /// On OK, Text shows only the file name and Tag holds the full path used by
        /// bt_EnableData_Click. Cancelling clears the slot instead of keeping the previous choice.
        /// </summary>
        void GetMacroKeyPath(TextBox textBox, Image image)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (dialog.ShowDialog() == true)
            {
                textBox.Text = dialog.SafeFileName;
                textBox.Tag = dialog.FileName;
                Get_File_Icon(textBox, image);
            }
            else
            {
                textBox.Text = "";
                textBox.Tag = "";
                image.Source = null;
            }
        }
        #endregion > MacroKey

        /// <summary>
        /// Saves the whole UI state to values under G_Key_Controller_RegPath and ends by setting
        /// Apply to 1, the value the watcher callback waits for. GetDataFromRegistryKey also calls
        /// it with null arguments to store first-run defaults.
        /// </summary>
        private void bt_EnableData_Click(object sender, RoutedEventArgs e)
        {
            string Save_MysticLight_Sync_IsChecked = "";
            string Save_MysticLight_IsChecked = "";

            var serializer = new JavaScriptSerializer();
            Dictionary<string, bool> FinialSaveDictionary = new Dictionary<string, bool>();

            //G_Key_Controller_RegPath : G_Key_Apply
            if (rb_MysticLight.IsChecked == true)
            {
                // Writes G_Key_Apply as 1, 2 or 0, which G_Key_Apply_Function and
                // GetDataFromRegistryKey read back.
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "G_Key_Apply", G_Key_Apply.MysticLight, RegistryValueKind.DWord);
            }
            else if (rb_MacroKey.IsChecked == true)
            {
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "G_Key_Apply", G_Key_Apply.Shortcut, RegistryValueKind.DWord);
            }
            else
            {
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "G_Key_Apply", G_Key_Apply.None, RegistryValueKind.DWord);
            }

            foreach (var CheckBox_GridChild in StackPanel_EnableData_MysticLight_Sync.Children.OfType<CheckBox>())
            {
                // Every checkbox Tag must be distinct across both panels, because Dictionary.Add
                // throws on a repeated key, and IsChecked must not be null for the bool cast.
                FinialSaveDictionary.Add(GetIndexString((string)CheckBox_GridChild.Tag), (bool)CheckBox_GridChild.IsChecked);

                if ((bool)CheckBox_GridChild.IsChecked)
                {
                    // Keeps the second Tag field of each checked box. Checked boxes whose second
                    // fields are 0 and 3 build 0,3, after TrimEnd drops the trailing comma, and
                    // G_Key_Apply_Function steps through this list.
                    Save_MysticLight_Sync_IsChecked += ((string)CheckBox_GridChild.Tag).Split(',')[1] + ',';
                }
            }

            foreach (var CheckBox_GridChild in StackPanel_EnableData_MysticLight.Children.OfType<CheckBox>())
            {
                FinialSaveDictionary.Add(GetIndexString((string)CheckBox_GridChild.Tag), (bool)CheckBox_GridChild.IsChecked);
                if ((bool)CheckBox_GridChild.IsChecked)
                {
                    Save_MysticLight_IsChecked += ((string)CheckBox_GridChild.Tag).Split(',')[1] + ',';
                }
            }

            //G_Key_Controller_RegPath : MacroKeyPath
            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "MacroKeyPath1", TextBox_FilePath1.Tag.ToString(), RegistryValueKind.String);
            // Each slot's Tag, set by GetMacroKeyPath or MacroKey_Path_Init, holds the full path
            // written to its MacroKeyPathN value.
            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "MacroKeyPath2", TextBox_FilePath2.Tag.ToString(), RegistryValueKind.String);
            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "MacroKeyPath3", TextBox_FilePath3.Tag.ToString(), RegistryValueKind.String);
            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "MacroKeyPath4", TextBox_FilePath4.Tag.ToString(), RegistryValueKind.String);
            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "MacroKeyPath5", TextBox_FilePath5.Tag.ToString(), RegistryValueKind.String);

            // If no slot radio button is checked, ShortCut_Apply keeps its previous registry
            // value.
            if (rb_SelectFile1.IsChecked == true)
            {
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "ShortCut_Apply", ShortCut_Apply.MacroKey1, RegistryValueKind.DWord);
            }
            else if (rb_SelectFile2.IsChecked == true)
            {
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "ShortCut_Apply", ShortCut_Apply.MacroKey2, RegistryValueKind.DWord);
            }
            else if (rb_SelectFile3.IsChecked == true)
            {
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "ShortCut_Apply", ShortCut_Apply.MacroKey3, RegistryValueKind.DWord);
            }
            else if (rb_SelectFile4.IsChecked == true)
            {
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "ShortCut_Apply", ShortCut_Apply.MacroKey4, RegistryValueKind.DWord);
            }
            else if (rb_SelectFile5.IsChecked == true)
            {
                G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "ShortCut_Apply", ShortCut_Apply.MacroKey5, RegistryValueKind.DWord);
            }

            // The keys are themselves JSON-like strings, so they appear escaped inside the
            // serialized object.
            string serializedResult = serializer.Serialize(FinialSaveDictionary);


            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "EnableData", serializedResult, RegistryValueKind.String);
            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "MysticLight_Sync_IsChecked", Save_MysticLight_Sync_IsChecked.TrimEnd(','), RegistryValueKind.String);
            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "MysticLight_IsChecked", Save_MysticLight_IsChecked.TrimEnd(','), RegistryValueKind.String);
            // Written after all other settings, so a watcher callback that sees Apply = 1 reads
            // the complete set.
            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "Apply", 1, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Stored numeric values are None 0, MysticLight 1 and Shortcut 2; the switches compare
        /// them after casting to byte.
        /// </summary>
        enum G_Key_Apply : byte
        {
            None,
            MysticLight,
            Shortcut
        }

        enum Is_G_Key_Pressed : byte
        {
            None,
            G_Key_Pressed
        }

        /// <summary>
        /// Slot numbers 1 to 5 match the MacroKeyPathN value names; None (0) has no radio button.
        /// </summary>
        enum ShortCut_Apply : byte
        {
            None,
            MacroKey1,
            MacroKey2,
            MacroKey3,
            MacroKey4,
            MacroKey5
        }

        /// <summary>
        /// Runs on the watcher's thread when an event arrives, and acts only when Apply is 1.
        /// CompareExchange lets one callback through at a time and drops the others instead of
        /// queuing them. Dispatcher.Invoke runs the reload on the UI thread and waits; it resets
        /// Apply to 0 so the same request is not handled twice, then saves a profile, and the flag
        /// is released afterwards.
        /// </summary>
        private void MAG_Trident_S_5M_Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (G_Key_API.C_Registry.GetKeyIntValue(G_Key_Controller_RegPath, "Apply") == 1)
            {
                if (Interlocked.CompareExchange(ref Interlock_MAG_Trident_S_5M, 1, 0) == 0)
                {
                    lock (Lock_MAG_Trident_S_5M)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            GetDataFromRegistryKey();
                            G_Key_API.C_Registry.SetKeyValue(G_Key_Controller_RegPath, "Apply", 0, RegistryValueKind.DWord);

                            Class_G_Key_SaveProfile SaveProfile = new Class_G_Key_SaveProfile();
                            SaveProfile.SaveProfile();
                        });
                    }
                    Interlocked.Exchange(ref Interlock_MAG_Trident_S_5M, 0);
                }
            }
        }
    }
    #endregion -- 3. 操作流程 --
}
