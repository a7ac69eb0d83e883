/*
 * Starts and stops the background service behind the knob device's menus. At startup it sets up
 * logging, exits on a second instance or an unrecognised machine model, waits for platform info,
 * loads the profile, builds the menu and starts hardware and weather monitoring, then subscribes
 * to registry, USB and power events whose handlers re-sync the menu. Interlock_KC013 and
 * Lock_KC013 are shared by startup and the Apply registry handler, so an Apply request that
 * arrives before startup ends is ignored. HWMonitor_UpdateTask is handed to HWMonitor as a
 * callback that copies sensor and weather readings into the device model. On exit the monitors are
 * closed and the process is ended outright.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Resources;
using System.Threading.Tasks;
using System.Management;
using System.Threading;
using System.IO;
using Class_API;
using Microsoft.Win32;
using System.Data.SqlTypes;
using System.IO.Ports;
using System.Net.Http;
using System.Diagnostics;
using System.Windows.Media.TextFormatting;

namespace KnobController
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Single menu and device object shared by every handler here; all menu switches and device
        /// updates go through its mainMenu.
        /// </summary>
        Class_KC013 Menu_KC013 = new Class_KC013();
        /// <summary>
        /// Guard flag that is 1 while startup or an Apply pass is running and 0 otherwise; being
        /// static, it is shared by all App instances.
        /// </summary>
        static int Interlock_KC013;
        /// <summary>
        /// Serializes the body of the Apply handler; the guard flag already lets only one caller
        /// in, so the lock is a second gate.
        /// </summary>
        object Lock_KC013 = new object();
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Logging must be initialized first, since every later step reports through
            // Class_Log.Print.
            Class_Log.Class_Log_Init(DataCenter.Path_Log);
            Class_Log.Print("App_Startup Begin");

            // When Check_Mutex returns true, another instance is treated as running and the
            // process exits before touching any hardware.
            if (Class_Mutex.Check_Mutex(DataCenter.AppName))
            {
                Class_Log.Print("This App has already launched. Close App");
                Environment.Exit(0);
            }

            Class_Log.Print("Version : " + DataCenter.AppVersion);
            Class_WMI_Information.Get_WMI_Information();


            //判斷是否為Ti5
            string[] args = Environment.GetCommandLineArgs();
            try
            {
                // Passing -ignore_t1 on the command line skips the whole model check.
                if (Array.IndexOf(args, "-ignore_t1") < 0)
                {
                    //MKT_T1通常獨立出來，跟著主機走

                    if (DataCenter.MKT_T1.IndexOf("Aegis Ti5 (MS-B9", StringComparison.InvariantCultureIgnoreCase) < 0)
                    {
                        Class_Log.Print("This system doesn't support Ti5, check SystemProductName. MKT_T1 : " + DataCenter.MKT_T1);
                        //但如果MKT_T1被改為非官方機種名稱，就有可能會誤判(例如BMC crash)
                        //再多判斷一個主機板，確保是Ti5
                        string SystemProduct = Common_API.GetRegKey_String(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName");

                        // The app exits only when both MKT_T1 and the BIOS SystemProductName lack
                        // the model prefix; a match in either one lets startup continue, and case
                        // is ignored in both comparisons.
                        if (SystemProduct.IndexOf("Aegis Ti5 (MS-B9", StringComparison.InvariantCultureIgnoreCase) < 0)
                        {
                            Class_Log.Print("This system doesn't support Ti5, close App. SystemProductName : " + SystemProduct);
                            Environment.Exit(0);
                        }
                        else
                        {
                            Class_Log.Print("This system support Ti5. SystemProductName : " + SystemProduct);
                        }

                    }
                }
                else
                {
                    Class_Log.Print("Environment.GetCommandLineArgs contains '-ignore_t1', ignore MKT_T1 check.");
                }
            }
            catch (Exception except)
            {
                // Any exception in the check is only logged, so a failed registry read lets
                // startup carry on as if the model matched.
                Class_Log.Print("Check if PC support Ti5 Error : " + except.ToString());
            }

            try
            {
                // Retries PlatformInfo_Init once per second. Success on the first try logs "1 s".
                // If it never succeeds, attempts run with the counter at 1 through 59, the counter
                // reaches 60 after about 59 seconds, the loop ends and the timeout is logged;
                // startup continues either way.
                int CurTimeOut_Counter = 1;
                while (CurTimeOut_Counter < 60)
                {
                    if (Common_API.PlatformInfo_Init())
                    {
                        Class_Log.Print(string.Format("PlatformInfo_Init spend {0} s", CurTimeOut_Counter));
                        break;
                    }
                    else
                    {
                        CurTimeOut_Counter++;
                        // SpinUntil with a predicate that is always false just blocks the calling
                        // thread for the full timeout, here 1000 ms.
                        SpinWait.SpinUntil(() => false, 1000);
                        continue;
                    }
                }
                if (CurTimeOut_Counter >= 60)
                {
                    Class_Log.Print("PlatformInfo_Init Timeout");
                }
            }
            catch (Exception ex)
            {
                Class_Log.Print("Get PlatformInfo Error : " + ex.ToString());
            }


            // The guard is raised before the profile loads, so an Apply registry event fired
            // during startup fails the CompareExchange in RegEvent_KC013_Watcher_EventArrived and
            // is ignored.
            Interlocked.Exchange(ref Interlock_KC013, 1);
            Class_Profile.LoadProfile();

            
            // Close is called before Init, resetting the menu before it is built.
            Menu_KC013.mainMenu.Close();
            Menu_KC013.mainMenu.Init();

            // The callback is assigned before HWMonitor.Init, so the monitor already has it when
            // it starts updating.
            HWMonitor._updateTask = new HWMonitor.UpdateTask(HWMonitor_UpdateTask);
            HWMonitor.Init();
            Class_Weather.Init();

            // The starting menu follows the IsHWMonitor registry value: 1 picks the
            // hardware-monitor menu and any other value picks the original menu. The same choice
            // is repeated on resume.
            if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "IsHWMonitor") == 1)
            {
                Menu_KC013.mainMenu.SwitchToMenu(Menu_KC013.mainMenu.Menu_HWMonitor_Apply);
            }
            else
            {
                Menu_KC013.mainMenu.SwitchToMenu(Menu_KC013.mainMenu.Menu_Origin);
            }

            // The handlers are attached only after the menu is initialized, because each of them
            // calls into mainMenu or the profile.
            RegeditWatcher.StartWatcher(RegEvent_KC013_Watcher_EventArrived);
            RegeditWatcher.StartWatcher(RegEvent_LCID_Watcher_EventArrived);
            RegeditWatcher.StartWatcher(RegEvent_RescanGameData_Watcher_EventArrived);
            RegeditWatcher.StartWatcher(USBEventWatcher_EventArrived);
            SystemEvents.PowerModeChanged += OnPowerChange;

            // Lowering the guard lets later Apply events through; an Apply value set before this
            // point stays 1 in the registry until the next watcher event reads it.
            Interlocked.Exchange(ref Interlock_KC013, 0);

            // if Mystic Light exist
            // Check Mystic Light every 3 minutes to avoid that LEDKeeper2.exe crash
            if (DataCenter.bIsInstalled_MysticLight)
            {
                // do not use Custom Task and WPF Timer to avoid a bug: MenuLED keep window colorful when the device of call-back function hold and not respond like USB-C to HDMI dongle.
                Task.Factory.StartNew(() =>
                {
                    // Endless background loop that, every 180000 ms (3 minutes), probes the
                    // watcher through the ML_CMD registry value.
                    while (true)
                    {
                        SpinWait.SpinUntil(() => false, 180000);

                        try
                        {
                            // Writes a command string, waits 100 ms and reads the value back; a
                            // non-empty value is taken as an error reply and triggers a restart of
                            // the keeper process.
                            Common_API.SetRegKey(DataCenter.Path_Reg_MysticLight_LED, "ML_CMD", "Check Mystic Light Watcher Status", RegistryValueKind.String);

                            SpinWait.SpinUntil(() => false, 100);
                            if (Common_API.GetRegKey_String(DataCenter.Path_Reg_MysticLight_LED, "ML_CMD") != "")
                            {
                                //Mystic Light Watcher return error value
                                Class_Log.Print("ML Wathcer return error value. Kill LEDKeeper");
                                // All running processes with that name are killed; after a 2 s
                                // wait a new one is started only if none is left, so a process
                                // that survived the kill is not duplicated.
                                foreach (Process proc in Process.GetProcessesByName("LedKeeper2"))
                                {
                                    proc.Kill();
                                }

                                SpinWait.SpinUntil(() => false, 2000);

                                if (Process.GetProcessesByName("LedKeeper2").Length == 0)
                                {
                                    Process p = new Process()
                                    {
                                        StartInfo = new ProcessStartInfo
                                        {
                                            FileName = DataCenter.Path_MysticLight_LedKeeper + "\\LEDKeeper2.exe",
                                            UseShellExecute = false,
                                            CreateNoWindow = true
                                        }
                                    };
                                    p.Start();
                                    SpinWait.SpinUntil(() => false, 2000);
                                }

                                // Every process with that name, whether newly started or a
                                // survivor, is set to normal priority.
                                foreach (Process proc in Process.GetProcessesByName("LedKeeper2"))
                                {
                                    proc.PriorityClass = ProcessPriorityClass.Normal;
                                }

                                Class_Log.Print("ML Wathcer return error value. Re-launch LEDKeeper Finish");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged and the loop keeps running, so one failed probe
                            // does not stop the later ones.
                            Class_Log.Print("Task to check if Mystic Light is still alive Error : " + ex.ToString());
                        }
                    }
                });
            }


            // workaround for 031
            if (Array.IndexOf(args, "-show_ui") != -1)
            {
                // With -show_ui on the command line a MainWindow is also created and shown.
                MainWindow mw = new MainWindow();
                mw.Show();
            }

            Class_Log.Print("App_Startup Finish");
        }


        /// <summary>
        /// Closes the menu, the hardware monitor and the weather service in that order and logs any
        /// error, then always calls Environment.Exit(0), so the process ends even when a close
        /// fails.
        /// </summary>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Begin");

                Menu_KC013.mainMenu.Close();

                HWMonitor.Close();
                Class_Weather.Close();
                Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Finish");
            }
            catch(Exception ex)
            {
                Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            // fixed : CPU always high when load the battery mode->door open animation->shutdown PC
            Environment.Exit(0);
        }

        /// <summary>
        /// Re-syncs the monitor devices when a USB device with the ID checked below is plugged in
        /// or removed; other devices and other event types are ignored.
        /// </summary>
        internal void USBEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Ti5:VID_1462&PID_3FA4 , Apollo UPH: VID_0DB0&PID_903D , MCA(D2) : VID_1532&PID_0F5B
            string DeviceID = RegeditWatcher.GetUSBPNPDeviceID(e);

            string WMI_EventType = e.NewEvent.ClassPath.ClassName;
            switch (WMI_EventType)
            {
                case "__InstanceCreationEvent":
                    if(DeviceID == "VID_1462&PID_3FA4")
                    {
                        // On arrival the handler waits 100 ms before detecting devices; on removal
                        // it detects at once.
                        SpinWait.SpinUntil(() => false, 100);
                        Monitor_Init();
                    }       
                    break;
                case "__InstanceDeletionEvent":
                    if (DeviceID == "VID_1462&PID_3FA4")
                    {
                        Monitor_Init();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only Resume and Suspend are handled. Resume re-enables knob events, sets brightness to
        /// 100 after a 200 ms wait and returns to the menu chosen by IsHWMonitor; all other power
        /// modes do nothing.
        /// </summary>
        private void OnPowerChange(object s, PowerModeChangedEventArgs e)
        {
            // WorkStation(LockScreen) : Suspend->Resume
            // AC Power -> Battery : Suspend->Resume
            // Battery -> AC : Suspend->Resume
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    Menu_KC013.mainMenu.KnobEventOnOff = true;
                    SpinWait.SpinUntil(() => false, 200);
                    Class_KC013_Control.iD_USB_set_screen_brightness(100);
                    if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "IsHWMonitor") == 1)
                    {
                        Menu_KC013.mainMenu.SwitchToMenu(Menu_KC013.mainMenu.Menu_HWMonitor_Apply);
                    }
                    else
                    {
                        Menu_KC013.mainMenu.SwitchToMenu(Menu_KC013.mainMenu.Menu_Origin);
                    }
                    break;
                case PowerModes.Suspend:
                    try
                    {
                        // Knob events are turned off first, so knob input is ignored while the
                        // system suspends.
                        Menu_KC013.mainMenu.KnobEventOnOff = false;

                        //批量軟體會將UI切換為Normal模式，並且用它的動畫上傳，因此要重新檢查注冊表值
                        int temp = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "S3Animation");
                        // An S3Animation value of 2 blanks the screen with brightness 0; any other
                        // value keeps brightness at 100 and returns to the original menu.
                        if (temp == 2)
                        {
                            Class_KC013_Control.iD_USB_set_screen_brightness(0);
                        }
                        else
                        {                            
                            Class_KC013_Control.iD_USB_set_screen_brightness(100);
                            Menu_KC013.mainMenu.SwitchToMenu(Menu_KC013.mainMenu.Menu_Origin);
                        }
                    }
                    catch (Exception ex)
                    {
                        Class_Log.Print(Path.GetFileName(
                            new StackTrace(true).GetFrame(0).GetFileName())
                            + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                    }
                    
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compares a fresh device count with the stored one and rebuilds only when they differ.
        /// For example, going from 1 to 0 devices clears the Monitor_Device registry value,
        /// switches to the original menu and rebuilds the device list and menu items.
        /// </summary>
        private void Monitor_Init()
        {
            OSDControl.DevNum_New = OSDControl.DetectDeviceNum();
            if (OSDControl.DevNum != OSDControl.DevNum_New)
            {
                if (OSDControl.DevNum_New == 0)
                {
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Monitor_Device", "", RegistryValueKind.String);
                }
                Menu_KC013.mainMenu.SwitchToMenu(Menu_KC013.mainMenu.Menu_Origin);

                // isODSControlInit is true only while the list is rebuilt; exceptions are
                // swallowed, so the flag is always cleared afterwards.
                OSDControl.isODSControlInit = true;
                try
                {
                    // DevNum is updated before DeviceListInit, so if that call fails the new count
                    // is still stored and a later call with the same count will not rebuild.
                    OSDControl.DevNum = OSDControl.DevNum_New;
                    OSDControl.DeviceListInit();
                    Menu_KC013.mainMenu.Init_MenuItems();
                }
                catch (Exception) { }
                OSDControl.isODSControlInit = false;
            }
        }

        /// <summary>
        /// Called back by HWMonitor; copies the latest sensor values, several of them cast to int,
        /// and the current weather into the device model used by the menus.
        /// </summary>
        private void HWMonitor_UpdateTask()
        {
            try
            {
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.GPUClock = HWMonitor.GPU_Clock;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.GPUUsage = HWMonitor.GPU_Usage;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.CPUTemperature = HWMonitor.CPU_Temp;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.CPUFrequency = (int)HWMonitor.CPU_Freq;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.MEMFrequency = (int)HWMonitor.Memory_Freq;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.GPUTemperature = HWMonitor.GPU_Temp;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.CPUUsage = (int)HWMonitor.CPU_Usage;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.CPUFan = (int)HWMonitor.CPU_Fan;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.PUMPFan = (int)HWMonitor.PUMP_Fan;
                Menu_KC013.mainMenu.Device_KC013.CurrentHWMonitor.GPUFan = HWMonitor.GPU_Fan;


                Menu_KC013.mainMenu.Device_KC013.CurrentWeather.Status = Class_Weather.Weather_Current.iconDescription;
                Menu_KC013.mainMenu.Device_KC013.CurrentWeather.CurrentTemperature = Class_Weather.Temputer_Current.temp;
                Menu_KC013.mainMenu.Device_KC013.CurrentWeather.MaxTemperature = Class_Weather.Temputer_Current.temp_max;
                Menu_KC013.mainMenu.Device_KC013.CurrentWeather.MinTemperature = Class_Weather.Temputer_Current.temp_min;
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // ThreadAbortException is swallowed silently above; any other error is logged with
                // the source file and method name.
                Class_Log.Print(Path.GetFileName(
                    new StackTrace(true).GetFrame(0).GetFileName())
                    + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs only when Apply is 1 and the guard is free; CompareExchange sets the guard to 1 on
        /// entry, so an event that arrives during startup or during another pass returns without
        /// doing anything.
        /// </summary>
        void RegEvent_KC013_Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Apply") == 1)
            {
                if (Interlocked.CompareExchange(ref Interlock_KC013, 1, 0) == 0)
                {
                    lock (Lock_KC013)
                    {
                        // Apply is reset to 0 before the work starts, so an event raised by this
                        // write reads 0 and returns.
                        Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Apply", 0, RegistryValueKind.DWord);

                        try
                        {

                            int status = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Onboard");
                            // Only the values 0 and 1 of Animation_Onboard are copied to
                            // Animation_Task; any other value leaves Animation_Task unchanged.
                            if (status == 0 || status == 1)
                                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Task", status, RegistryValueKind.DWord);

                            // The steps run in order: save the profile, rebuild the menu items,
                            // upload the animation and return to the original menu. An exception
                            // skips the remaining steps, but the guard is still released after the
                            // lock.
                            Class_Profile.SaveProfile();

                            Menu_KC013.mainMenu.Init_MenuItems();
                            Menu_KC013.mainMenu.UploadAnimation();
                            Menu_KC013.mainMenu.SwitchToMenu(Menu_KC013.mainMenu.Menu_Origin);
                        }
                        catch (Exception ex)
                        {
                            Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                        }
                    }

                    Interlocked.Exchange(ref Interlock_KC013, 0);
                }
            }
        }

        /// <summary>
        /// Unlike the Apply handler, this one takes no guard or lock, so it can run alongside it.
        /// </summary>
        void RegEvent_LCID_Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                Class_Profile.SaveProfile();

                Menu_KC013.mainMenu.Init_MenuItems();
                Menu_KC013.mainMenu.SwitchToMenu(Menu_KC013.mainMenu.Menu_Origin);
            }
            catch (Exception ex)
            {
                Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        void RegEvent_RescanGameData_Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // avoid that the class is triggerd by TesterTool
            if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "RescanGameData") != 2)
            {
                GameDatas gameDatas = new GameDatas();
                gameDatas.Parse_GameData();
            }
        }
    }
}
