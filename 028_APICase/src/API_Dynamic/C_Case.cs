/*
 * Manages a fan controller reached through device_EAC8 and an optional touch panel reached through
 * device_7G15. The constructor initializes both, applies the fan mode saved in the registry and,
 * if the controller answered, starts ThreadUpdateMonitor, which pushes temperatures and hardware
 * data to them about every 300 ms. All device I/O is serialized by the named mutex held in
 * DataCenter.IntPtr_MCU. DataCenter.bIsMonitorRun works as a pause switch: SetFanControl,
 * GetFanControl and ShowSHWMonitor clear it, wait 300 ms, do their I/O and set it again. The
 * panel's 13-flag HW_list registry string is trimmed to the modules that CheckCoreliquid and
 * CheckPSU report present.
 */
using System;
using System.Text;
using System.Threading;
using IxriNex;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Win32;
using Class_Mutex = CS_CommonAPI.EX_Mutex;
using CS_CommonAPI;

namespace API_Case
{
    /// <summary>
    /// One instance owns both device objects, the fan curve buffers and the state flags. Its
    /// constructor runs the whole start-up sequence, so creating it writes the registry, takes the
    /// shared mutex and replaces DataCenter's VGA engine and monitor.
    /// </summary>
    class C_Case
    {
        /// <summary>
        /// Only the constructor creates and starts this, and only when init is true. IsConnected
        /// can later make init true but does not start it, so in that case the field stays null.
        /// </summary>
        internal System.Threading.Thread Thread_Monitor;

        /// <summary>
        /// Fan controller. Every call that reaches the device is made between a wait on and a
        /// release of DataCenter.IntPtr_MCU. The property writes in SetFanControl and the reads in
        /// GetFanControl happen outside that mutex.
        /// </summary>
        internal IxriNex.PELRAVEL_EAC8Led device_EAC8 = new IxriNex.PELRAVEL_EAC8Led();
        /// <summary>
        /// Touch panel. The monitor thread, GetPSUInfo and GetCoreliquidInfo fill its CPU, GPU, PSU
        /// and LC_* properties, and SendHostHWMonitorInfo sends them.
        /// </summary>
        internal IxriNex.Class_TouchPanel_7G15 device_7G15 = new IxriNex.Class_TouchPanel_7G15();
        /// <summary>
        /// Used only in the constructor, to create the handle of the shared mutex.
        /// </summary>
        internal Class_Mutex class_Mutex = new Class_Mutex();

        internal int[] Fan_Speed = new int[4];
        internal int[] Fan_Duty = new int[4];
        /// <summary>
        /// Four rows, one per fan (row 0 is Fan1), each with seven curve points. The constructor
        /// allocates the rows before Initialization writes them. The Customize registry path and
        /// GetFanControl fill them, and SetFanControl(3) sends them.
        /// </summary>
        internal byte[][] Fan_SetDuty = new byte[4][];
        internal byte[][] Fan_SetTemp = new byte[4][];
        /// <summary>
        /// Stays -1 until device_EAC8.Init succeeds. It is then copied from the static
        /// PELRAVEL_EAC8Led.ModelIndex and mirrored to the registry.
        /// </summary>
        internal int ModelIndex = -1;

        /// <summary>
        /// Result of device_EAC8.Init called with true. It gates the fan setup, the start of the
        /// monitor thread, every pass of the monitor loop and the re-init branch of IsConnected.
        /// </summary>
        public bool init;
        public bool Faninit;

        /// <summary>
        /// True only when device_7G15 reported IsConnected_7G15 within the 15 polls. GetPSUInfo,
        /// GetCoreliquidInfo, UpdateHWList and the monitor loop skip the panel while it is false.
        /// </summary>
        public bool OLED_init;// 7G15 Device
        /// <summary>
        /// Firmware number read from the panel. Every hardware-monitor feature here requires it to
        /// be at least 22112300, so while it is 0 ShowSHWMonitor sends nothing and returns true.
        /// </summary>
        public int FwVersion_Current = 0;//7G15FW Version
        /// <summary>
        /// Counts consecutive PSU readings in which output, efficiency or temperature is zero;
        /// GetPSUInfo uses it to hold such readings back.
        /// </summary>
        public int PSU_Count = 0;
        /// <summary>
        /// Makes the first panel pass of the monitor loop skip GetCoreliquidInfo and GetPSUInfo. It
        /// is cleared on that pass and never set again.
        /// </summary>
        public bool FirstInit = true;
        // The fan profiles the UI last sent (CMD_SetProfile); UpdateProfile keeps them in Profile.cfg.
        internal ProfileObj _ProfileObj = new ProfileObj();

        /// <summary>
        /// Order matters here. The mutex must exist before Initialization waits on it, the fan
        /// arrays must be allocated before the Customize branch fills them, and DataCenter.monitor
        /// must be assigned before the thread starts calling it.
        /// </summary>
        internal C_Case()
        {
            // 0x63 is written first and stays in place whenever the controller does not
            // initialize. The last line of the constructor replaces it with 0x01 only if init is
            // true.
            C_Registry.SetKeyValue("Component\\Case", "IsConnected", 0x63, RegistryValueKind.DWord);
            try
            {
                // The "Global\\" prefix puts the name in the machine-wide kernel object namespace,
                // so other processes using the same name share this lock. If creation throws, the
                // exception is dropped and IntPtr_MCU keeps its previous value. Every wait and
                // release in this class is skipped while the handle is IntPtr.Zero.
                DataCenter.IntPtr_MCU = class_Mutex.CreateMutex("Global\\Access_USB_Sensors", false);
            }
            catch { }


            // New byte arrays are all zero, so a fan without a registry subkey sends an all-zero
            // curve in mode 3.
            for (int i = 0; i < 4; i++)
            {
                Fan_SetDuty[i] = new byte[7];
                Fan_SetTemp[i] = new byte[7];
            }

            // Runs synchronously. A connected panel can therefore delay construction by up to 15 ×
            // 100 ms = 1.5 s of polling, plus any time spent waiting on the mutex.
            Initialization();

            DataCenter.Print("new Case : Initialization ok");

            // The VGA engine is created and started whether or not any case device was found.
            DataCenter.VGA_Engine = new C_VGA_Engine();
            DataCenter.VGA_Engine.Process_Main();
            DataCenter.Print("new Case : VGA Engine ok");

            DataCenter.monitor = new Monitor();
            // Without a controller no monitor thread runs, and this instance never writes the
            // CheckCase heartbeat.
            if (init)
            {
                Thread_Monitor = new System.Threading.Thread(ThreadUpdateMonitor);
                Thread_Monitor.Start();
            }
            DataCenter.Print("new Case : Monitor ok");
            // Written last, after the monitor thread (if any) has been started.
            C_Registry.SetKeyValue("Component\\Case", "IsConnected", init ? 0x01 : 0x63, RegistryValueKind.DWord);
        }
        /// <summary>
        /// Probes the controller and applies the saved fan mode. It then probes the panel and, on
        /// new enough firmware, restores the hardware monitor page. IsConnected repeats these same
        /// steps inline, so any change here has to be copied there.
        /// </summary>
        internal void Initialization()
        {
            try
            {
                // The wait uses DataCenter.INFINITE, so this blocks until whichever thread holds
                // the mutex releases it.
                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch { }

            // The mutex is held only around Init. The fan setup below takes it again inside
            // SetFanControl.
            init = device_EAC8.Init(IxriNex.PELRAVEL_EAC8Led.IsEAC8Connected(), true);
            try
            {
                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch { }

            if (init)
            {
                DataCenter.Print("init");
                ModelIndex = IxriNex.PELRAVEL_EAC8Led.ModelIndex;
                C_Registry.SetKeyValue("Component\\Case", "ModelIndex", ModelIndex, RegistryValueKind.DWord);

                DataCenter.Print("Set Fan");
                // A missing value goes to the default case like any unknown text, because in C# a
                // null string matches no case label. The fan mode then falls back to 0, the same
                // as "Silent".
                string Mode = C_Registry.GetKeyValue(@"Component\Case\Fan", "Mode");
                DataCenter.Print(Mode);
                switch (Mode)
                {
                    case "Customize":
                        bool isFan = false;
                        // A fan counts only if its Fan0..Fan3 subkey exists. Its stored points
                        // D1..D4 and T1..T4 go to indexes 0..3. The cast keeps only the low byte,
                        // so a stored 300 becomes 44.
                        for (int i = 0; i < 4; i++)
                        {
                            if (C_Registry.IsKeyExist("Component\\Case\\Fan\\Fan" + i.ToString()))
                            {
                                isFan = true;
                                for (int d = 1; d < 5; d++)
                                {
                                    Fan_SetDuty[i][d - 1] = (byte)C_Registry.GetKeyIntValue("Component\\Case\\Fan\\Fan" + i.ToString(), "D" + d.ToString());
                                    Fan_SetTemp[i][d - 1] = (byte)C_Registry.GetKeyIntValue("Component\\Case\\Fan\\Fan" + i.ToString(), "T" + d.ToString());
                                }
                                // Points 4 to 6 repeat point 3, the last of the four points
                                // (D1..D4, T1..T4) stored in the registry.
                                for (int d = 4; d < 7; d++)
                                {
                                    Fan_SetDuty[i][d] = Fan_SetDuty[i][3];
                                    Fan_SetTemp[i][d] = Fan_SetTemp[i][3];
                                }
                            }
                        }
                        // One existing subkey is enough for mode 3. Mode 3 then sends all four
                        // rows, including those of fans with no subkey, which keep their earlier
                        // contents.
                        if (isFan)
                        {
                            SetFanControl(3);
                        }
                        else
                        {
                            SetFanControl(0);
                        }
                        break;
                    case "GameMode":
                        SetFanControl(2);
                        break;
                    case "Silent":
                        SetFanControl(0);
                        break;
                    default:
                        SetFanControl(0);
                        break;
                }
            }

            // SetFanControl has already set bIsMonitorRun to true. This line makes it follow init,
            // so it ends false when the controller did not answer.
            DataCenter.bIsMonitorRun = init;
            DataCenter.Print("bIsMonitorRun - " + DataCenter.bIsMonitorRun);
            // The mutex is held across Init and the whole polling loop below, so other users of
            // the device can wait about 1.5 s.
            if (device_7G15.IsDeviceConnect())
            {
                try
                {
                    if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                    {
                        Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                    }
                }
                catch { }

                DataCenter.Print("7G15 connected");

                device_7G15.Init();
                // Up to 15 polls 100 ms apart. OLED_init keeps the value of the last poll made.
                for (int i = 0; i < 15; i++)
                {
                    OLED_init = device_7G15.IsConnected_7G15;
                    if (OLED_init)
                        break;
                    System.Threading.Thread.Sleep(100);
                }
                DataCenter.Print("7G15 init : " + OLED_init);
                // Released before the firmware query, because ShowSHWMonitor takes the mutex again
                // on its own.
                try
                {
                    if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                catch { }

                if (OLED_init)
                {
                    FwVersion_Current = 0;
                    // Only a true return from GetFlashVersion leads to the page restore. On false
                    // the page is left alone, though OLED_init stays true.
                    if (device_7G15.GetFlashVersion(out FwVersion_Current))
                    {
                        DataCenter.Print("7G15 get FW version : " + FwVersion_Current);
                        if (FwVersion_Current >= 22112300) // 7GE15v200_22112300
                        {
                            string CurrentLCDPage = C_Registry.GetKeyValue("Component\\Case\\LCD", "CurrentLCDPage");
                            // Only a saved page of exactly "HWMonitor" restores the page; for any
                            // other value the panel is left as it is.
                            if (CurrentLCDPage == "HWMonitor")
                            {
                                DataCenter.Print("7G15 HWMonitor");
                                // The same variable now holds the HW_list string.
                                CurrentLCDPage = C_Registry.GetKeyValue("Component\\Case\\LCD", "HW_list");

                                try
                                {
                                    // HW_list holds 13 flags joined by '_', and a token counts
                                    // only when it is exactly "1". If the split does not give
                                    // exactly 13 tokens, every flag stays false and the fallback
                                    // below applies.
                                    bool[] HW = new bool[13];
                                    for (int j = 0; j < 13; j++)
                                    {
                                        HW[j] = false;
                                    }
                                    if (!string.IsNullOrEmpty(CurrentLCDPage))
                                    {
                                        string[] s = CurrentLCDPage.Split('_');
                                        for (int j = 0; j < 13; j++)
                                        {
                                            if (s.Length == 13)
                                            {
                                                HW[j] = (s[j] == "1");
                                            }
                                        }


                                        // check psu
                                        bool isChange = false;
                                        // Flags 4 to 7 stay on only if CheckCoreliquid returns
                                        // true, and flags 8 to 12 only if CheckPSU does; each
                                        // check is an IPC round trip through C_Client.SendData.
                                        // Example: "0_0_0_0_1_0_0_0_0_0_0_0_0" with
                                        // CheckCoreliquid false clears flag 4. Nothing is then
                                        // left on, so flags 0 and 1 are set and
                                        // "1_1_0_0_0_0_0_0_0_0_0_0_0" is written back.
                                        if (!CheckCoreliquid())
                                        {
                                            for (int j = 4; j < 8; j++)
                                            {
                                                if (HW[j] == true)
                                                {
                                                    isChange = true;
                                                    HW[j] = false;
                                                }
                                            }
                                        }
                                        if (!CheckPSU())
                                        {
                                            for (int j = 8; j < 13; j++)
                                            {
                                                if (HW[j] == true)
                                                {
                                                    isChange = true;
                                                    HW[j] = false;
                                                }
                                            }
                                        }
                                        // Despite its name, _bIsAllOff becomes true as soon as one
                                        // flag is set. When it stays false, flags 0 and 1 are
                                        // turned on so the page never shows nothing.
                                        bool _bIsAllOff = false;
                                        for (int j = 0; j < 13 && !_bIsAllOff; j++)
                                        {
                                            if (HW[j])
                                            {
                                                _bIsAllOff = true;
                                                break;
                                            }
                                        }
                                        if (!_bIsAllOff)
                                        {
                                            HW[0] = true;
                                            HW[1] = true;
                                        }

                                        // Only a cleared flag triggers the write-back. A list that
                                        // was all zeros from the start shows flags 0 and 1 on the
                                        // panel but keeps its stored value.
                                        if (isChange)
                                        {
                                            // Rebuilds the stored format: '1' or '0' per flag,
                                            // with '_' between flags but not after the last.
                                            string hwList="";
                                            for(int j=0;j<13;j++){
                                                hwList += HW[j] ? "1" : "0";
                                                if (j != 12)
                                                    hwList += "_";
                                            }
                                            C_Registry.SetKeyValue("Component\\Case\\LCD", "HW_list", hwList, RegistryValueKind.String);
                                        }
                                    }
                                    else
                                    {
                                        HW[0] = true;
                                        HW[1] = true;
                                    }
                                    // With bSwitch true the panel is switched to the hardware
                                    // monitor page, not only given new display settings.
                                    ShowSHWMonitor(HW, true);

                                    DataCenter.Print("7G15 ShowSHWMonitor - Setting");
                                }
                                catch (Exception ex)
                                {
                                    // ShowSHWMonitor does not release the mutex if its device call
                                    // throws, so it is released here. Then one retry is made with
                                    // only flags 0 and 1, and a failure of that retry is dropped.
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                    }
                                    catch { }
                                    DataCenter.Print("7G15 ShowSHWMonitor - Setting error : " + ex.Message);
                                    try
                                    {
                                        bool[] HW = new bool[13];
                                        HW[0] = true;
                                        HW[1] = true;
                                        ShowSHWMonitor(HW, true);
                                        DataCenter.Print("7G15 ShowSHWMonitor - Setting");
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the result of a fresh device_EAC8.Init(…, false) made under the mutex, so a
        /// controller that initialized earlier is probed again on every call. While init is still
        /// false, it first repeats the whole Initialization sequence. The returned value is not
        /// stored in init.
        /// </summary>
        internal bool IsConnected()
        {
            DataCenter.Print("IsConnected");
            bool bReturn = false;

            // This branch is the only place where init can change from false to true after
            // construction.
            if (!init)
            {
                try
                {
                    if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                    {
                        Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                    }
                }
                catch { }

                init = device_EAC8.Init(IxriNex.PELRAVEL_EAC8Led.IsEAC8Connected(), true);
                try
                {
                    if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                catch { }

                if (init)
                {
                    ModelIndex = IxriNex.PELRAVEL_EAC8Led.ModelIndex;
                    C_Registry.SetKeyValue("Component\\Case", "ModelIndex", ModelIndex, RegistryValueKind.DWord);

                    string Mode = C_Registry.GetKeyValue(@"Component\Case\Fan", "Mode");
                    DataCenter.Print(Mode);
                    // Same mapping as Initialization: "Customize" with at least one fan subkey
                    // gives 3, "GameMode" gives 2, and anything else, including a missing value,
                    // gives 0.
                    switch (Mode)
                    {
                        case "Customize":
                            bool isFan = false;
                            for (int i = 0; i < 4; i++)
                            {
                                if (C_Registry.IsKeyExist("Component\\Case\\Fan\\Fan" + i.ToString()))
                                {
                                    isFan = true;
                                    for (int d = 1; d < 5; d++)
                                    {
                                        Fan_SetDuty[i][d - 1] = (byte)C_Registry.GetKeyIntValue("Component\\Case\\Fan\\Fan" + i.ToString(), "D" + d.ToString());
                                        Fan_SetTemp[i][d - 1] = (byte)C_Registry.GetKeyIntValue("Component\\Case\\Fan\\Fan" + i.ToString(), "T" + d.ToString());
                                    }
                                    for (int d = 4; d < 7; d++)
                                    {
                                        Fan_SetDuty[i][d] = Fan_SetDuty[i][3];
                                        Fan_SetTemp[i][d] = Fan_SetTemp[i][3];
                                    }
                                }
                            }
                            if (isFan)
                            {
                                SetFanControl(3);
                            }
                            else
                            {
                                SetFanControl(0);
                            }
                            break;
                        case "GameMode":
                            SetFanControl(2);
                            break;
                        case "Silent":
                            SetFanControl(0);
                            break;
                        default:
                            SetFanControl(0);
                            break;
                    }
                }

                DataCenter.bIsMonitorRun = init;

                if (device_7G15.IsDeviceConnect())
                {
                    try
                    {
                        if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                        {
                            Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                        }
                    }
                    catch { }

                    DataCenter.Print("7G15 connected");

                    device_7G15.Init();
                    for (int i = 0; i < 15; i++)
                    {
                        OLED_init = device_7G15.IsConnected_7G15;
                        if (OLED_init)
                            break;
                        System.Threading.Thread.Sleep(100);
                    }
                    DataCenter.Print("7G15 init : " + OLED_init);
                    try
                    {
                        if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                        {
                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                        }
                    }
                    catch { }

                    if (OLED_init)
                    {
                        FwVersion_Current = 0;
                        if (device_7G15.GetFlashVersion(out FwVersion_Current))
                        {
                            DataCenter.Print("7G15 get FW version : " + FwVersion_Current);
                            if (FwVersion_Current >= 22112300) // 7GE15v200_22112300
                            {
                                string CurrentLCDPage = C_Registry.GetKeyValue("Component\\Case\\LCD", "CurrentLCDPage");
                                if (CurrentLCDPage == "HWMonitor")
                                {
                                    DataCenter.Print("7G15 HWMonitor");
                                    CurrentLCDPage = C_Registry.GetKeyValue("Component\\Case\\LCD", "HW_list");

                                    try
                                    {
                                        bool[] HW = new bool[13];
                                        for (int j = 0; j < 13; j++)
                                        {
                                            HW[j] = false;
                                        }
                                        if (!string.IsNullOrEmpty(CurrentLCDPage))
                                        {
                                            string[] s = CurrentLCDPage.Split('_');
                                            for (int j = 0; j < 13; j++)
                                            {
                                                if (s.Length == 13)
                                                {
                                                    HW[j] = (s[j] == "1");
                                                }
                                            }


                                            // check psu
                                            bool isChange = false;
                                            if (!CheckCoreliquid())
                                            {
                                                for (int j = 4; j < 8; j++)
                                                {
                                                    if (HW[j] == true)
                                                    {
                                                        isChange = true;
                                                        HW[j] = false;
                                                    }
                                                }
                                            }
                                            if (!CheckPSU())
                                            {
                                                for (int j = 8; j < 13; j++)
                                                {
                                                    if (HW[j] == true)
                                                    {
                                                        isChange = true;
                                                        HW[j] = false;
                                                    }
                                                }
                                            }
                                            bool _bIsAllOff = false;
                                            for (int j = 0; j < 13 && !_bIsAllOff; j++)
                                            {
                                                if (HW[j])
                                                {
                                                    _bIsAllOff = true;
                                                    break;
                                                }
                                            }
                                            if (!_bIsAllOff)
                                            {
                                                HW[0] = true;
                                                HW[1] = true;
                                            }

                                            if (isChange)
                                            {
                                                string hwList = "";
                                                for (int j = 0; j < 13; j++)
                                                {
                                                    hwList += HW[j] ? "1" : "0";
                                                    if (j != 12)
                                                        hwList += "_";
                                                }
                                                C_Registry.SetKeyValue("Component\\Case\\LCD", "HW_list", hwList, RegistryValueKind.String);
                                            }
                                        }
                                        else
                                        {
                                            HW[0] = true;
                                            HW[1] = true;
                                        }
                                        ShowSHWMonitor(HW, true);

                                        DataCenter.Print("7G15 ShowSHWMonitor - Setting");
                                    }
                                    catch (Exception ex)
                                    {
                                        try
                                        {
                                            if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                                            {
                                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                            }
                                        }
                                        catch { }
                                        DataCenter.Print("7G15 ShowSHWMonitor - Setting error : " + ex.Message);
                                        try
                                        {
                                            bool[] HW = new bool[13];
                                            HW[0] = true;
                                            HW[1] = true;
                                            ShowSHWMonitor(HW, true);
                                            DataCenter.Print("7G15 ShowSHWMonitor - Setting");
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // When init is false, bReturn stays false and the second Init call is skipped. The
            // mutex is still waited on and released.
            bReturn = init;

            try
            {
                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch { }

            if (bReturn)
            {
                // Called with false where Initialization passes true, and the result replaces
                // bReturn.
                bReturn = device_EAC8.Init(IxriNex.PELRAVEL_EAC8Led.IsEAC8Connected(), false);
            }
            try
            {
                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch { }



            DataCenter.Print(bReturn?"TRUE":"FALSE");
            return bReturn;
        }

        /// <summary>
        /// Re-checks the stored HW_list against the modules present. Only if a flag had to be
        /// cleared does it save the trimmed list and push it with ShowSHWMonitor(..., false), which
        /// changes the display settings without switching pages. When nothing changed, or HW_list
        /// is null or empty, nothing is sent to the panel.
        /// </summary>
        public void UpdateHWList()
        {
            // All three conditions must hold. OLED_init and FwVersion_Current are set only by
            // Initialization or IsConnected.
            if (device_7G15.IsDeviceConnect() && OLED_init)
            {
                if (FwVersion_Current >= 22112300) // 7GE15v200_22112300
                {
                    try
                    {
                        string hw_list = C_Registry.GetKeyValue("Component\\Case\\LCD", "HW_list");
                        if (hw_list != null)
                        {


                            bool[] HW = new bool[13];
                            for (int j = 0; j < 13; j++)
                            {
                                HW[j] = false;
                            }
                            if (!string.IsNullOrEmpty(hw_list))
                            {
                                string[] s = hw_list.Split('_');
                                for (int j = 0; j < 13; j++)
                                {
                                    if (s.Length == 13)
                                    {
                                        HW[j] = (s[j] == "1");
                                    }
                                }

                                // check psu
                                bool isChange = false;
                                if (!CheckCoreliquid())
                                {
                                    for (int j = 4; j < 8; j++)
                                    {
                                        if (HW[j] == true)
                                        {
                                            isChange = true;
                                            HW[j] = false;
                                        }
                                    }
                                }
                                if (!CheckPSU())
                                {
                                    for (int j = 8; j < 13; j++)
                                    {
                                        if (HW[j] == true)
                                        {
                                            isChange = true;
                                            HW[j] = false;
                                        }
                                    }
                                }
                                bool _bIsAllOff = false;
                                for (int j = 0; j < 13 && !_bIsAllOff; j++)
                                {
                                    if (HW[j])
                                    {
                                        _bIsAllOff = true;
                                        break;
                                    }
                                }
                                if (!_bIsAllOff)
                                {
                                    HW[0] = true;
                                    HW[1] = true;
                                }

                                if (isChange)
                                {
                                    string hwList = "";
                                    for (int j = 0; j < 13; j++)
                                    {
                                        hwList += HW[j] ? "1" : "0";
                                        if (j != 12)
                                            hwList += "_";
                                    }
                                    C_Registry.SetKeyValue("Component\\Case\\LCD", "HW_list", hwList, RegistryValueKind.String);
                                    ShowSHWMonitor(HW, false);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Released in case ShowSHWMonitor threw while holding the mutex.
                        try
                        {
                            if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            }
                        }
                        catch { }
                        DataCenter.Print("7G15 ShowSHWMonitor - Setting error : " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Body of the monitor thread. Each pass runs only while init and DataCenter.bIsMonitorRun
        /// are true, and it holds the mutex for the whole pass. Between passes the thread waits 300
        /// ms. It ends when DataCenter.bIsMonitorBreak is set or an exception escapes, and then
        /// sets DataCenter.bIsMonitorOut.
        /// </summary>
        public void ThreadUpdateMonitor()
        {
            // Both flags are reset when the thread starts, so only a break request made after this
            // point stops the loop.
            DataCenter.bIsMonitorBreak = false;
            DataCenter.bIsMonitorOut = false;
            try
            {
                int iVersion = 0;

                // The heartbeat starts at 0, and each completed pass writes a new value.
                C_Registry.SetKeyValue("MB", "CheckCase", iVersion, RegistryValueKind.DWord);
                int x = 0;
                while (true)
                {
                    if (init && DataCenter.bIsMonitorRun)
                    {
                        try
                        {
                            if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                            {
                                Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                            }
                        }
                        catch { }

                        // Runs under the mutex before the controller is touched in this pass.
                        DataCenter.monitor.GetMonitorInCelsius();


                        // bIsMonitorBreak is checked after each step. The mutex is released before
                        // leaving the loop, so other threads waiting on it are not left blocked.
                        if (DataCenter.bIsMonitorBreak)
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                                break;
                            }
                            catch { break; }
                        }

                        // Up to five tries 50 ms apart, ending early when IsHandleAvailable
                        // reports no handle. A failure is only logged and does not end the pass.
                        x = 0;
                        while (!device_EAC8.FanControl.Get_CoolerStatus() && x < 5)
                        {
                            DataCenter.Print("Get CoolerStatus false");
                            if (!device_EAC8.IsHandleAvailable())
                                break;
                            System.Threading.Thread.Sleep(50);
                            x++;
                        }


                        if (DataCenter.bIsMonitorBreak)
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                                break;
                            }
                            catch { break; }
                        }

                        x = 0;
                        // Sends DataCenter.iCPUTemp as CPU status for index 0, with the same
                        // five-try, 50 ms pattern.
                        while (!device_EAC8.FanControl.Set_OLED_CPUStatus(0, DataCenter.iCPUTemp) && x < 5)
                        {
                            DataCenter.Print("Set OLED CPU false");
                            if (!device_EAC8.IsHandleAvailable())
                                break;
                            System.Threading.Thread.Sleep(50);
                            x++;
                        }

                        if (DataCenter.bIsMonitorBreak)
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                                break;
                            }
                            catch { break; }
                        }

                        // Panel data are sent only when OLED_init is set and the firmware is at or
                        // above 22112300.
                        if (FwVersion_Current >= 22112300 && OLED_init)
                        {
                            device_7G15.CPU_Frequency = DataCenter.iCPUFreq;
                            device_7G15.CPU_Temperature = DataCenter.iCPUTemp;
                            // GPU values are copied only when iGPUMemFreq is positive; otherwise
                            // the panel keeps the last GPU values it was given.
                            if (DataCenter.iGPUMemFreq > 0)
                            {
                                device_7G15.GPU_Frequency = DataCenter.iGPUMemFreq;
                                device_7G15.GPU_Usage = DataCenter.iGPUUsage;
                            }

                            // Exceptions from the PSU and GetCoreliquidInfo queries, such as a
                            // failed number parse, are logged here and do not stop the pass.
                            try
                            {
                                if (FirstInit)
                                {
                                    FirstInit = false;
                                }
                                else
                                {
                                    GetCoreliquidInfo();
                                    GetPSUInfo();
                                }
                            }
                            catch (Exception EX)
                            {
                                DataCenter.Print(EX.ToString());
                            }
                            // Waits 150 ms between tries and stops early when the panel handle is
                            // not available.
                            while (!device_7G15.SendHostHWMonitorInfo() && x < 5)
                            {
                                if (!device_7G15.IsHandleAvailable())
                                    break;
                                System.Threading.Thread.Sleep(150);
                                x++;
                            }
                        }

                        // Keeps the heartbeat within 24 bits. Once it exceeds 0x00FFFFFF
                        // (16777215) it restarts: 16777216 becomes 1, and then 2 is written.
                        if (iVersion > 0x00FFFFFF)
                        {
                            iVersion = 1;
                        }
                        iVersion++;
                        C_Registry.SetKeyValue("MB", "CheckCase", iVersion, RegistryValueKind.DWord);

                        // Released once per pass, after every device call of the pass.
                        try
                        {
                            if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                            {
                                Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                            }
                        }
                        catch { }
                    }

                    // Checked even when the pass was skipped, so a break request also ends a
                    // paused loop within one 300 ms wait.
                    if (DataCenter.bIsMonitorBreak)
                    {
                        break;
                    }

                    // The predicate always returns false, so SpinUntil waits the full 300 ms
                    // timeout and IsUpdate is always false.
                    bool IsUpdate = System.Threading.SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 300);
                }
            }
            catch (Exception ex)
            {
                // An exception may leave the mutex held, so it is released before logging.
                try
                {
                    if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                catch
                {
                }
                DataCenter.Print("Thread Error : " + ex.Message);

            }
            // Reached after both a break and an exception, so bIsMonitorOut becomes true whenever
            // the loop stops.
            DataCenter.bIsMonitorOut = true;
        }

        /// <summary>
        /// Finds the module whose Component text contains "Power Supply Unit". When several match,
        /// the last one's ID is used; ID 0 means none was found, and the result is false.
        /// </summary>
        public bool CheckPSU()
        {
            bool bReturn = false;
            int iPSU_ID = 0x0;
            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Power Supply Unit"))
                {
                    iPSU_ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                }
            }
            if (iPSU_ID != 0)
            {
                // Commands go out as UTF-8 text through C_Client.SendData, addressed by module ID,
                // and the reply comes back as raw bytes.
                byte[] byteSend = Encoding.UTF8.GetBytes("Connected");
                byte[] byteReceive = C_Client.SendData(iPSU_ID, byteSend);
                // A reply longer than one byte is treated as text and counts as connected unless
                // it equals "Not connected device". A one-byte reply counts when the byte is
                // non-zero, and a null reply gives false.
                if (byteReceive != null)
                {
                    if (byteReceive.Length > 1)
                    {
                        if (Encoding.UTF8.GetString(byteReceive) != "Not connected device")
                        {
                            bReturn = true;
                        }
                    }
                    else
                    {
                        if (byteReceive[0] > 0)
                        {
                            bReturn = true;
                        }
                    }
                }
            }

            return bReturn;
        }
        /// <summary>
        /// Fetches PSU readings as JSON from the same module CheckPSU uses, and copies them to
        /// device_7G15 only when OLED_init is true. The _PSU_Data indexes used are 16 (output), 17
        /// (efficiency), 18 (temperature) and 19 (fan), plus 8 and 9, whose product is logged as
        /// 12VHPWR.
        /// </summary>
        public void GetPSUInfo()
        {
            int iPSU_ID = 0x0;
            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Power Supply Unit"))
                {
                    iPSU_ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                }
            }
            if (iPSU_ID != 0)
            {
                byte[] byteSend = Encoding.UTF8.GetBytes("GetPSUData");
                byte[] byteReceive = C_Client.SendData(iPSU_ID, byteSend);
                string strReceive = Encoding.UTF8.GetString(byteReceive);
                GetPSUData DataStructures = null;
                // Empty text, a single NUL character and "Not connected device" all mean there is
                // nothing to parse.
                if (strReceive != "Not connected device" && strReceive != string.Empty && strReceive != "\0")
                {
                    // JavaScriptSerializer maps the JSON onto GetPSUData. An empty or missing
                    // _PSU_Data array ends the call with a log line and leaves the panel values
                    // unchanged.
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    GetPSUData DeserializeData = serializer.Deserialize<GetPSUData>(strReceive);
                    if (DeserializeData._PSU_Data == null || DeserializeData._PSU_Data.Length == 0)
                    {
                        DataCenter.Print("Receive PSU data array is empty.");
                        return;
                    }

                    DataStructures = DeserializeData;
                    if (OLED_init)
                    {
                        // Readings with a zero output, efficiency or temperature are held back.
                        // The first four in a row only log and return; the fifth is sent and
                        // PSU_Count resets. Five zero readings in a row give counts 1 to 4, which
                        // are skipped, then 5, which is applied.
                        if (DataStructures._PSU_Data[16] == 0 || DataStructures._PSU_Data[17] == 0 || DataStructures._PSU_Data[18] == 0)
                        {
                            PSU_Count++;
                            if (PSU_Count < 5)
                            {
                                DataCenter.Print("==============================");
                                DataCenter.Print("PSU Data is 0.");
                                DataCenter.Print("OutputWattage: " + DataStructures._PSU_Data[16]);
                                DataCenter.Print("12VHPWR: " + (DataStructures._PSU_Data[8] * DataStructures._PSU_Data[9]));
                                DataCenter.Print("Efficiency: " + DataStructures._PSU_Data[17]);
                                DataCenter.Print("Temperature: " + DataStructures._PSU_Data[18]);
                                DataCenter.Print("Fan: " + DataStructures._PSU_Data[19]);
                                return;
                            }
                            device_7G15.PSU_Output = Convert.ToInt32(DataStructures._PSU_Data[16]);
                            // Only this branch sends _PSU_Data[8] × _PSU_Data[9], so 12 and 25
                            // give 300. The normal branch below sends 0 for PSU_12VHPWR.
                            device_7G15.PSU_12VHPWR = Convert.ToInt32(DataStructures._PSU_Data[8] * DataStructures._PSU_Data[9]);
                            device_7G15.PSU_Efficiency = Convert.ToInt32(DataStructures._PSU_Data[17]);
                            device_7G15.PSU_Temperature = Convert.ToInt32(DataStructures._PSU_Data[18]);
                            device_7G15.PSU_Fan = Convert.ToInt32(DataStructures._PSU_Data[19]);
                            PSU_Count = 0;
                            DataCenter.Print("Receive 0 over 5 times. Update data of PSU.");
                        }
                        else
                        {
                            device_7G15.PSU_Output = Convert.ToInt32(DataStructures._PSU_Data[16]);
                            device_7G15.PSU_12VHPWR = 0;
                            device_7G15.PSU_Efficiency = Convert.ToInt32(DataStructures._PSU_Data[17]);
                            device_7G15.PSU_Temperature = Convert.ToInt32(DataStructures._PSU_Data[18]);
                            device_7G15.PSU_Fan = Convert.ToInt32(DataStructures._PSU_Data[19]);
                            // A good reading resets the count, so only consecutive zero readings
                            // reach the fifth.
                            PSU_Count = 0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same module lookup as GetCoreliquidInfo. The result is true only when the first
        /// reply byte is 0x1; it is false for a null reply or when no module matches.
        /// </summary>
        public bool CheckCoreliquid()
        {
            bool bReturn = false;
            int iPSU_ID = 0x0;
            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Coreliquid"))
                {
                    iPSU_ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                }
            }
            if (iPSU_ID != 0)
            {
                byte[] byteSend = Encoding.UTF8.GetBytes("CheckCoreliquid");
                byte[] byteReceive = C_Client.SendData(iPSU_ID, byteSend);

                if (byteReceive != null && byteReceive[0] == 0x1)
                {
                    bReturn = true;
                }
            }
            return bReturn;
        }
        /// <summary>
        /// Requests the data as ';'-separated text. Fields 0, 1, 4 and 5 go to the LC_PUMPFan,
        /// LC_RadiotorFan, LC_WaterBlockFan and LC_Temperature properties of device_7G15, and only
        /// when OLED_init is true. Convert.ToInt32 throws on non-numeric text, and the monitor loop
        /// catches that.
        /// </summary>
        public void GetCoreliquidInfo()
        {
            int iPSU_ID = 0x0;
            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Coreliquid"))
                {
                    iPSU_ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                }
            }
            if (iPSU_ID != 0)
            {
                byte[] byteSend = Encoding.UTF8.GetBytes("GetCoreliquidData");
                byte[] byteReceive = C_Client.SendData(iPSU_ID, byteSend);
                string strReceive = Encoding.UTF8.GetString(byteReceive);
                if (strReceive != string.Empty && strReceive != "\0")
                {
                    string[] ResulySpilt = strReceive.Split(';');
                    if (ResulySpilt.Length > 0)
                    {
                        if (OLED_init)
                        {
                            device_7G15.LC_PUMPFan = Convert.ToInt32(ResulySpilt[0]);
                            device_7G15.LC_RadiotorFan = Convert.ToInt32(ResulySpilt[1]);
                            device_7G15.LC_WaterBlockFan = Convert.ToInt32(ResulySpilt[4]);
                            device_7G15.LC_Temperature = Convert.ToInt32(ResulySpilt[5]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The fan modes this class passes are 0 (Silent or default), 2 (GameMode) and 3 (custom
        /// curves). The mode goes to all four fans. Only mode 3 also copies each fan's seven duty
        /// and seven temperature points from Fan_SetDuty and Fan_SetTemp. Returns true only when
        /// both device writes succeed.
        /// </summary>
        internal bool SetFanControl(byte iMode)
        {
            DataCenter.Print("iMode : " + iMode);
            bool bReturn = true;

            // These property writes happen before the pause and outside the mutex; only the Set_
            // calls below send anything to the device.
            device_EAC8.FanControl.Fan1.Mode = iMode;
            device_EAC8.FanControl.Fan2.Mode = iMode;
            device_EAC8.FanControl.Fan3.Mode = iMode;
            device_EAC8.FanControl.Fan4.Mode = iMode;

            if (iMode == 0x03)
            {
                device_EAC8.FanControl.Fan1.Configure_Duty_0 = Fan_SetDuty[0][0];
                device_EAC8.FanControl.Fan1.Configure_Duty_1 = Fan_SetDuty[0][1];
                device_EAC8.FanControl.Fan1.Configure_Duty_2 = Fan_SetDuty[0][2];
                device_EAC8.FanControl.Fan1.Configure_Duty_3 = Fan_SetDuty[0][3];
                device_EAC8.FanControl.Fan1.Configure_Duty_4 = Fan_SetDuty[0][4];
                device_EAC8.FanControl.Fan1.Configure_Duty_5 = Fan_SetDuty[0][5];
                device_EAC8.FanControl.Fan1.Configure_Duty_6 = Fan_SetDuty[0][6];
                device_EAC8.FanControl.Fan1.Configure_Temp_0 = Fan_SetTemp[0][0];
                device_EAC8.FanControl.Fan1.Configure_Temp_1 = Fan_SetTemp[0][1];
                device_EAC8.FanControl.Fan1.Configure_Temp_2 = Fan_SetTemp[0][2];
                device_EAC8.FanControl.Fan1.Configure_Temp_3 = Fan_SetTemp[0][3];
                device_EAC8.FanControl.Fan1.Configure_Temp_4 = Fan_SetTemp[0][4];
                device_EAC8.FanControl.Fan1.Configure_Temp_5 = Fan_SetTemp[0][5];
                device_EAC8.FanControl.Fan1.Configure_Temp_6 = Fan_SetTemp[0][6];

                device_EAC8.FanControl.Fan2.Configure_Duty_0 = Fan_SetDuty[1][0];
                device_EAC8.FanControl.Fan2.Configure_Duty_1 = Fan_SetDuty[1][1];
                device_EAC8.FanControl.Fan2.Configure_Duty_2 = Fan_SetDuty[1][2];
                device_EAC8.FanControl.Fan2.Configure_Duty_3 = Fan_SetDuty[1][3];
                device_EAC8.FanControl.Fan2.Configure_Duty_4 = Fan_SetDuty[1][4];
                device_EAC8.FanControl.Fan2.Configure_Duty_5 = Fan_SetDuty[1][5];
                device_EAC8.FanControl.Fan2.Configure_Duty_6 = Fan_SetDuty[1][6];
                device_EAC8.FanControl.Fan2.Configure_Temp_0 = Fan_SetTemp[1][0];
                device_EAC8.FanControl.Fan2.Configure_Temp_1 = Fan_SetTemp[1][1];
                device_EAC8.FanControl.Fan2.Configure_Temp_2 = Fan_SetTemp[1][2];
                device_EAC8.FanControl.Fan2.Configure_Temp_3 = Fan_SetTemp[1][3];
                device_EAC8.FanControl.Fan2.Configure_Temp_4 = Fan_SetTemp[1][4];
                device_EAC8.FanControl.Fan2.Configure_Temp_5 = Fan_SetTemp[1][5];
                device_EAC8.FanControl.Fan2.Configure_Temp_6 = Fan_SetTemp[1][6];

                device_EAC8.FanControl.Fan3.Configure_Duty_0 = Fan_SetDuty[2][0];
                device_EAC8.FanControl.Fan3.Configure_Duty_1 = Fan_SetDuty[2][1];
                device_EAC8.FanControl.Fan3.Configure_Duty_2 = Fan_SetDuty[2][2];
                device_EAC8.FanControl.Fan3.Configure_Duty_3 = Fan_SetDuty[2][3];
                device_EAC8.FanControl.Fan3.Configure_Duty_4 = Fan_SetDuty[2][4];
                device_EAC8.FanControl.Fan3.Configure_Duty_5 = Fan_SetDuty[2][5];
                device_EAC8.FanControl.Fan3.Configure_Duty_6 = Fan_SetDuty[2][6];
                device_EAC8.FanControl.Fan3.Configure_Temp_0 = Fan_SetTemp[2][0];
                device_EAC8.FanControl.Fan3.Configure_Temp_1 = Fan_SetTemp[2][1];
                device_EAC8.FanControl.Fan3.Configure_Temp_2 = Fan_SetTemp[2][2];
                device_EAC8.FanControl.Fan3.Configure_Temp_3 = Fan_SetTemp[2][3];
                device_EAC8.FanControl.Fan3.Configure_Temp_4 = Fan_SetTemp[2][4];
                device_EAC8.FanControl.Fan3.Configure_Temp_5 = Fan_SetTemp[2][5];
                device_EAC8.FanControl.Fan3.Configure_Temp_6 = Fan_SetTemp[2][6];

                device_EAC8.FanControl.Fan4.Configure_Duty_0 = Fan_SetDuty[3][0];
                device_EAC8.FanControl.Fan4.Configure_Duty_1 = Fan_SetDuty[3][1];
                device_EAC8.FanControl.Fan4.Configure_Duty_2 = Fan_SetDuty[3][2];
                device_EAC8.FanControl.Fan4.Configure_Duty_3 = Fan_SetDuty[3][3];
                device_EAC8.FanControl.Fan4.Configure_Duty_4 = Fan_SetDuty[3][4];
                device_EAC8.FanControl.Fan4.Configure_Duty_5 = Fan_SetDuty[3][5];
                device_EAC8.FanControl.Fan4.Configure_Duty_6 = Fan_SetDuty[3][6];
                device_EAC8.FanControl.Fan4.Configure_Temp_0 = Fan_SetTemp[3][0];
                device_EAC8.FanControl.Fan4.Configure_Temp_1 = Fan_SetTemp[3][1];
                device_EAC8.FanControl.Fan4.Configure_Temp_2 = Fan_SetTemp[3][2];
                device_EAC8.FanControl.Fan4.Configure_Temp_3 = Fan_SetTemp[3][3];
                device_EAC8.FanControl.Fan4.Configure_Temp_4 = Fan_SetTemp[3][4];
                device_EAC8.FanControl.Fan4.Configure_Temp_5 = Fan_SetTemp[3][5];
                device_EAC8.FanControl.Fan4.Configure_Temp_6 = Fan_SetTemp[3][6];
            }

            // Clearing bIsMonitorRun keeps the monitor loop from starting another pass. Join on
            // the current thread with a timeout simply blocks for 300 ms. The mutex wait that
            // follows covers a pass already in progress.
            DataCenter.bIsMonitorRun = false;
            Thread.CurrentThread.Join(300);
            try
            {
                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch { }

            // &= on bool evaluates both sides, so the temperature configuration is sent even if
            // the duty configuration failed. The 50 ms pauses separate the two writes.
            bReturn &= device_EAC8.FanControl.Set_FanConfigure();
            Thread.CurrentThread.Join(50);
            bReturn &= device_EAC8.FanControl.Set_FanTemperatureConfigure();
            Thread.CurrentThread.Join(50);
            try
            {
                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch { }

            // Resumed unconditionally, whatever bIsMonitorRun was before the call.
            DataCenter.bIsMonitorRun = true;
            return bReturn;
        }
        /// <summary>
        /// Reads the fan configuration back from the controller, using the same pause and mutex
        /// pattern as SetFanControl. Only when both reads succeed is iMode set, from Fan1 alone,
        /// and all four rows of Fan_SetDuty and Fan_SetTemp overwritten. On failure both are left
        /// untouched.
        /// </summary>
        internal bool GetFanControl(ref byte iMode)
        {
            bool bReturn = true;

            DataCenter.bIsMonitorRun = false;
            Thread.CurrentThread.Join(300);
            try
            {
                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch { }

            // Both reads run even when the first fails, because &= does not short-circuit.
            bReturn &= device_EAC8.FanControl.Get_FanConfigure();
            Thread.CurrentThread.Join(50);
            bReturn &= device_EAC8.FanControl.Get_FanTemperatureConfigure();
            Thread.CurrentThread.Join(50);
            try
            {
                if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch { }

            DataCenter.bIsMonitorRun = true;

            if(bReturn)
            {
                iMode = device_EAC8.FanControl.Fan1.Mode;
                Fan_SetDuty[0][0] = device_EAC8.FanControl.Fan1.Configure_Duty_0;
                Fan_SetDuty[0][1] = device_EAC8.FanControl.Fan1.Configure_Duty_1;
                Fan_SetDuty[0][2] = device_EAC8.FanControl.Fan1.Configure_Duty_2;
                Fan_SetDuty[0][3] = device_EAC8.FanControl.Fan1.Configure_Duty_3;
                Fan_SetDuty[0][4] = device_EAC8.FanControl.Fan1.Configure_Duty_4;
                Fan_SetDuty[0][5] = device_EAC8.FanControl.Fan1.Configure_Duty_5;
                Fan_SetDuty[0][6] = device_EAC8.FanControl.Fan1.Configure_Duty_6;
                Fan_SetTemp[0][0] = device_EAC8.FanControl.Fan1.Configure_Temp_0;
                Fan_SetTemp[0][1] = device_EAC8.FanControl.Fan1.Configure_Temp_1;
                Fan_SetTemp[0][2] = device_EAC8.FanControl.Fan1.Configure_Temp_2;
                Fan_SetTemp[0][3] = device_EAC8.FanControl.Fan1.Configure_Temp_3;
                Fan_SetTemp[0][4] = device_EAC8.FanControl.Fan1.Configure_Temp_4;
                Fan_SetTemp[0][5] = device_EAC8.FanControl.Fan1.Configure_Temp_5;
                Fan_SetTemp[0][6] = device_EAC8.FanControl.Fan1.Configure_Temp_6;

                Fan_SetDuty[1][0] = device_EAC8.FanControl.Fan2.Configure_Duty_0;
                Fan_SetDuty[1][1] = device_EAC8.FanControl.Fan2.Configure_Duty_1;
                Fan_SetDuty[1][2] = device_EAC8.FanControl.Fan2.Configure_Duty_2;
                Fan_SetDuty[1][3] = device_EAC8.FanControl.Fan2.Configure_Duty_3;
                Fan_SetDuty[1][4] = device_EAC8.FanControl.Fan2.Configure_Duty_4;
                Fan_SetDuty[1][5] = device_EAC8.FanControl.Fan2.Configure_Duty_5;
                Fan_SetDuty[1][6] = device_EAC8.FanControl.Fan2.Configure_Duty_6;
                Fan_SetTemp[1][0] = device_EAC8.FanControl.Fan2.Configure_Temp_0;
                Fan_SetTemp[1][1] = device_EAC8.FanControl.Fan2.Configure_Temp_1;
                Fan_SetTemp[1][2] = device_EAC8.FanControl.Fan2.Configure_Temp_2;
                Fan_SetTemp[1][3] = device_EAC8.FanControl.Fan2.Configure_Temp_3;
                Fan_SetTemp[1][4] = device_EAC8.FanControl.Fan2.Configure_Temp_4;
                Fan_SetTemp[1][5] = device_EAC8.FanControl.Fan2.Configure_Temp_5;
                Fan_SetTemp[1][6] = device_EAC8.FanControl.Fan2.Configure_Temp_6;

                Fan_SetDuty[2][0] = device_EAC8.FanControl.Fan3.Configure_Duty_0;
                Fan_SetDuty[2][1] = device_EAC8.FanControl.Fan3.Configure_Duty_1;
                Fan_SetDuty[2][2] = device_EAC8.FanControl.Fan3.Configure_Duty_2;
                Fan_SetDuty[2][3] = device_EAC8.FanControl.Fan3.Configure_Duty_3;
                Fan_SetDuty[2][4] = device_EAC8.FanControl.Fan3.Configure_Duty_4;
                Fan_SetDuty[2][5] = device_EAC8.FanControl.Fan3.Configure_Duty_5;
                Fan_SetDuty[2][6] = device_EAC8.FanControl.Fan3.Configure_Duty_6;
                Fan_SetTemp[2][0] = device_EAC8.FanControl.Fan3.Configure_Temp_0;
                Fan_SetTemp[2][1] = device_EAC8.FanControl.Fan3.Configure_Temp_1;
                Fan_SetTemp[2][2] = device_EAC8.FanControl.Fan3.Configure_Temp_2;
                Fan_SetTemp[2][3] = device_EAC8.FanControl.Fan3.Configure_Temp_3;
                Fan_SetTemp[2][4] = device_EAC8.FanControl.Fan3.Configure_Temp_4;
                Fan_SetTemp[2][5] = device_EAC8.FanControl.Fan3.Configure_Temp_5;
                Fan_SetTemp[2][6] = device_EAC8.FanControl.Fan3.Configure_Temp_6;

                Fan_SetDuty[3][0] = device_EAC8.FanControl.Fan4.Configure_Duty_0;
                Fan_SetDuty[3][1] = device_EAC8.FanControl.Fan4.Configure_Duty_1;
                Fan_SetDuty[3][2] = device_EAC8.FanControl.Fan4.Configure_Duty_2;
                Fan_SetDuty[3][3] = device_EAC8.FanControl.Fan4.Configure_Duty_3;
                Fan_SetDuty[3][4] = device_EAC8.FanControl.Fan4.Configure_Duty_4;
                Fan_SetDuty[3][5] = device_EAC8.FanControl.Fan4.Configure_Duty_5;
                Fan_SetDuty[3][6] = device_EAC8.FanControl.Fan4.Configure_Duty_6;
                Fan_SetTemp[3][0] = device_EAC8.FanControl.Fan4.Configure_Temp_0;
                Fan_SetTemp[3][1] = device_EAC8.FanControl.Fan4.Configure_Temp_1;
                Fan_SetTemp[3][2] = device_EAC8.FanControl.Fan4.Configure_Temp_2;
                Fan_SetTemp[3][3] = device_EAC8.FanControl.Fan4.Configure_Temp_3;
                Fan_SetTemp[3][4] = device_EAC8.FanControl.Fan4.Configure_Temp_4;
                Fan_SetTemp[3][5] = device_EAC8.FanControl.Fan4.Configure_Temp_5;
                Fan_SetTemp[3][6] = device_EAC8.FanControl.Fan4.Configure_Temp_6;
            }

            return bReturn;
        }


        /// <summary>
        /// Switch to HWMonitor or Setting Page.
        /// </summary>
        /// <param name="isShow">Display option.</param>
        /// <param name="bSwitch">Whether to switch the page.</param>
        /// <returns>success.</returns>
        internal bool ShowSHWMonitor(bool[] isShow, bool bSwitch = true)
        {
            bool bReturn = true;
            // Below firmware 22112300 nothing is sent and the method returns true.
            if (FwVersion_Current >= 22112300) // 7GE15v200_22112300
            {
                // Same pause as SetFanControl. isShow must have at least 13 entries, and each
                // becomes byte 1 or 0.
                DataCenter.bIsMonitorRun = false;
                DataCenter.Print("Debug >> C_Case > ShowSHWMonitor ==" + DataCenter.bIsMonitorRun);
                Thread.CurrentThread.Join(300);

                try
                {
                    if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                    {
                        Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                    }
                }
                catch { }

                byte[] bytes = new byte[13];
                for (int i = 0; i < 13; i++)
                {
                    bytes[i] = (byte)(isShow[i] ? 0x01 : 0x00);
                }
                if (bSwitch)
                {
                    // Initialization and IsConnected use this path to open the page; UpdateHWList
                    // passes false so that only the settings change.
                    bReturn = device_7G15.SwitchMode_HWMonitor(bytes);
                    DataCenter.Print("SwitchMode_HWMonitor : " + (bReturn ? "true" : "false"));
                }
                else
                {
                    bReturn = device_7G15.SetDisplaySetting_HWMonitor(bytes);
                    DataCenter.Print("SetDisplaySetting_HWMonitor : " + (bReturn ? "true" : "false"));
                }

                // If either device call throws, this release and the resume below are skipped. The
                // callers' catch blocks release the mutex, and bIsMonitorRun stays false until a
                // later call sets it.
                try
                {
                    if (DataCenter.IntPtr_MCU != System.IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                catch { }

                DataCenter.bIsMonitorRun = true;
                DataCenter.Print("Debug >> C_Case > ShowSHWMonitor(2) ==" + DataCenter.bIsMonitorRun);
            }
            return bReturn;
        }

        /// <summary>
        /// Writes the profiles and the current setting to Profile.cfg, the file the UI loads its
        /// profiles from when it starts.
        /// </summary>
        internal void UpdateProfile()
        {
            // Writes through the INI helper into the file named Profile.cfg.
            INI ini = new INI("Profile.cfg");
            if (_ProfileObj.dic_profileData != null)
            {
                // One section per dictionary key, holding Mode and Fan0 to Fan3. Each part is
                // written only when its object is non-null.
                foreach (var profile in _ProfileObj.dic_profileData)
                {
                    ini.IniWriteValue(profile.Key, "Mode", profile.Value.mode);
                    ini.IniWriteValue(profile.Key, "Fan0", profile.Value.fan0);
                    ini.IniWriteValue(profile.Key, "Fan1", profile.Value.fan1);
                    ini.IniWriteValue(profile.Key, "Fan2", profile.Value.fan2);
                    ini.IniWriteValue(profile.Key, "Fan3", profile.Value.fan3);
                }
            }
            if (_ProfileObj.currentObj != null)
            {
                // The current setting goes to a section named "Current", with its index stored as
                // text.
                ini.IniWriteValue("Current", "Index", _ProfileObj.currentObj.index.ToString());
                ini.IniWriteValue("Current", "Mode", _ProfileObj.currentObj.mode);
                ini.IniWriteValue("Current", "Fan0", _ProfileObj.currentObj.fan0);
                ini.IniWriteValue("Current", "Fan1", _ProfileObj.currentObj.fan1);
                ini.IniWriteValue("Current", "Fan2", _ProfileObj.currentObj.fan2);
                ini.IniWriteValue("Current", "Fan3", _ProfileObj.currentObj.fan3);
            }
        }
    }
}
