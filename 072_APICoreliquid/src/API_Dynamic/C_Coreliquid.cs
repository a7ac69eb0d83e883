/*
 * Drives a liquid cooler's fan controller and its display from one object. The constructor loads a
 * sensor snapshot, then probes for an S LCD, an X LCD or, failing both, the display reached
 * through Init_K on device_7ZW0. It restores fan mode, brightness, direction and the saved LCD
 * page from the registry, then starts ThreadUpdateMonitor, which keeps pushing CPU, GPU, fan,
 * liquid, PSU and FPS readings to the device that came up. Device traffic is serialized by the
 * mutex handle in DataCenter.IntPtr_MCU. Each command method first clears DataCenter.bIsMonitorRun
 * and waits 300 ms, so the polling loop stops starting new passes before the command takes the
 * mutex.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using LorsaRo;
using System.IO;
using System.Web.Script.Serialization;
using CommandCenter.Class;
using Microsoft.Win32;
using BrilaRio;
using ZalvoLia;
using CS_CommonAPI;
using System.Timers;

namespace API_Dynamic
{
    /// <summary>
    /// Holds the device objects, the init flags and the fan-curve buffers. Both the caller's thread
    /// and Thread_Monitor read and write these fields. Hardware access is serialized by the shared
    /// mutex and the bIsMonitorRun handshake, not by locks on the fields.
    /// </summary>
    class C_Coreliquid
    {        
        /// <summary>
        /// Runs ThreadUpdateMonitor. Only the constructor creates and starts it, and only when
        /// Initialization leaves init, Sinit or Xinit true. With no device found at construction
        /// time, no polling thread exists.
        /// </summary>
        internal Thread Thread_Monitor;
        /// <summary>
        /// True once Init_K on device_7ZW0 succeeded, either in the last branch of Initialization
        /// or later in IsConnected. The monitor loop adds the GPU and clock updates only while this
        /// flag is set.
        /// </summary>
        public bool init;//Kulong Model display
        /// <summary>
        /// Taken from device_S360.Init() in Initialization or IsSConnected. While it is true, the
        /// LCD helpers below send to device_S360 and the monitor loop fills device_S360's fields
        /// each pass.
        /// </summary>
        public bool Sinit = false;//S model display
        /// <summary>
        /// X counterpart of Sinit, set from device_X360.Init(). When Sinit and Xinit are both true,
        /// the helpers call both devices and return the X result.
        /// </summary>
        public bool Xinit = false;//X model display
        /// <summary>
        /// Result of Init_S or Init_X on device_7ZW0 in the S and X paths. IsSConnected and
        /// IsXConnected retry the fan setup only while it is false, and both need it true to report
        /// a connection.
        /// </summary>
        public bool Faninit = false;
        /// <summary>
        /// Copied from the LCD device's IsSupportHwm1314 at the end of the S or X path of
        /// Initialization, whether or not that LCD initialized. The K path never assigns it, so it
        /// keeps its earlier value there.
        /// </summary>
        public bool Support1314 = false;
        /// <summary>
        /// Creates the named mutex whose handle the constructor stores in DataCenter.IntPtr_MCU.
        /// Every wait and release in this class goes through that shared handle rather than through
        /// this object.
        /// </summary>
        internal readonly Class_Mutex class_Mutex      = new Class_Mutex();
        /// <summary>
        /// Fan controller on all three paths, through Init_S, Init_X or Init_K. On the K path it
        /// also drives the display. The monitor loop reads its FanControl speeds and outlet
        /// temperature for the S and X LCDs.
        /// </summary>
        internal readonly PELRAVEL_7ZW0Led device_7ZW0           = new PELRAVEL_7ZW0Led();
        private readonly Class_CoreliquidS360_DeviceControl device_S360 = new Class_CoreliquidS360_DeviceControl();
        private readonly Class_CoreliquidX360_DeviceControl device_X360 = new Class_CoreliquidX360_DeviceControl();
        /// <summary>
        /// Weather source for the S and X weather page. The code restarts it with Close, a 100 ms
        /// pause and Start when stored data counts as stale, on first use, and on each timer tick.
        /// </summary>
        public CSmartRGB smartRGB = new CSmartRGB();
        internal int[] Temperature = new int[4];
        internal int[] Fan_Speed = new int[5];
        internal int[] Fan_Duty = new int[5];

        /// <summary>
        /// Seven duty points for each of five fan rows. Rows 0–4 are filled from registry keys
        /// Fan0–Fan4 or by GetFanControl. SetFanControl copies them to hardware fans, where row 3
        /// feeds Fan5 and row 4 feeds Fan4.
        /// </summary>
        internal byte[][] Fan_SetDuty = new byte[5][];
        /// <summary>
        /// Temperature points paired index by index with Fan_SetDuty. They use the same row layout
        /// and the same Fan4/Fan5 crossing, so a duty row and its temperature row always go to the
        /// same hardware fan.
        /// </summary>
        internal byte[][] Fan_SetTemp = new byte[5][];
        /// <summary>
        /// Copied from the device class's static ModelIndex after a successful fan or display init,
        /// and written to the registry each time. It starts at -1, and the K path logs a read
        /// failure when the value is still -1 after init.
        /// </summary>
        internal int ModelIndex = -1;
        /// <summary>
        /// True until the first S or X pass of the monitor loop, which flips it and skips
        /// GetPSUInfo that pass. Set_OLED_ShowSWeather restarts the weather source whenever this is
        /// still true. A weather page restored during Initialization runs before the thread starts,
        /// so it always restarts smartRGB.
        /// </summary>
        public bool FirstInit = true;
        /// <summary>
        /// Auto-reset weather refresh timer. Only the Weather page of Initialization's S path
        /// creates it, and each call to Set_OLED_ShowSWeather stops and disposes the current one.
        /// </summary>
        private System.Timers.Timer _timerWeather;
        private TimeSpan _elapsedSpan = new TimeSpan(10800);
        /// <summary>
        /// Model enum value chosen from the S model name or the K ModelIndex. It stays -1 for any
        /// unmatched name or index and on the X path, which sets no model.
        /// </summary>
        public int ModelSeries = -1;
        /// <summary>
        /// Counts consecutive PSU reads that report zero wattage, efficiency or temperature.
        /// GetPSUInfo ignores such reads until the fifth in a row and resets the count whenever it
        /// applies values.
        /// </summary>
        public int PSU_Count = 0;

        public enum Enum_OLED_HWMonitorOffset
        {
            CPU_Freq = 0,
            CPU_Temp = 1,
            GPU_MemoryFrequency = 2,
            GPU_Usage = 3,
            FAN_PUMP = 4,
            FAN_RADIATOR = 5,
            FAN_CPUMOS = 6,
            Enum_Maximum = 7
        }

        /// <summary>
        /// Order matters here. SM_Cur is loaded before Initialization because the fan setup reads
        /// it, and DataCenter.monitor is created before the thread because each loop pass calls it.
        /// IsConnected in the registry is set to 99 first and rewritten only at the end, so a start
        /// that throws part way leaves 99.
        /// </summary>
        internal C_Coreliquid()
        {
            // Reset IsConnected = 99 无此设备
            C_Registry.SetKeyValue("Component\\Coreliquid", "IsConnected", 99, RegistryValueKind.DWord);

            // A failure to create the mutex is swallowed. Every later wait and release checks
            // DataCenter.IntPtr_MCU against IntPtr.Zero and is skipped for a zero handle, so
            // without a handle the device calls run unserialized.
            try
            {
                DataCenter.IntPtr_MCU = class_Mutex.CreateMutex("Global\\Access_USB_Sensors", false);
            }
            catch
            {}

            // Each fan row gets seven zeroed points. Any slot that neither the registry nor
            // GetFanControl writes is still 0 when SetFanControl copies curves in mode 3.
            for (int i = 0; i < 5; i++)
            {
                Fan_SetDuty[i] = new byte[7];
                Fan_SetTemp[i] = new byte[7];
            }


            // Engine
            byte[] send_data = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
            // Requests a sensor snapshot from the Engine endpoint. The byte command is passed
            // through unchanged, and the reply is expected to be JSON text.
            byte[] receive_data = DataCenter.Transfer_ToAPI("Engine", send_data);
            // A null reply, or one of at most one byte, leaves DataCenter.SM_Cur as it was. A
            // reply that fails to deserialize is dropped the same way. Fan setup later checks
            // SM_Cur for null and skips entirely when no snapshot exists.
            if (receive_data != null && receive_data.Length > 1)
            {
                // Encoding.Default is the system ANSI code page on .NET Framework, which this code
                // uses with JavaScriptSerializer. Non-ASCII text in the reply is decoded with that
                // code page.
                String result = System.Text.Encoding.Default.GetString(receive_data);
                try
                {
                    // Convert JSON data to structure.
                    DataCenter.SM_Cur = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(result);
                }
                catch (Exception)
                {}
            }
            DataCenter.Print("new Coreliquid : Engine ok");

            // Holds the shared mutex for the whole probe and restore, waiting without a timeout.
            // Helpers such as SetFanControl and ShowSHWMonitor wait on the same handle again from
            // this thread. A Win32 mutex already owned by the caller is re-acquired without
            // blocking, and each of those nested waits has its own release.
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }
            // Runs the device probe and restore while the mutex is held. Any page upload or fan
            // write done here finishes before the mutex is released and before the monitor thread
            // exists.
            Initialization();
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }

            DataCenter.Print("new Coreliquid : Initialization ok");

            // Created and its Process_Main run only after the mutex is released. GPU work
            // therefore never overlaps the device probe.
            DataCenter.VGA_Engine = new C_VGA_Engine();
            DataCenter.VGA_Engine.Process_Main();
            DataCenter.Print("new Coreliquid : VGA Engine ok");

            // Must exist before Thread_Monitor starts, because every running pass calls
            // DataCenter.monitor.GetMonitorInCelsius before sending anything.
            DataCenter.monitor = new Monitor();

            // With no device flag set, no thread is started. The loop's DC_Close branch is reached
            // only if every flag is later cleared while the thread is running.
            if (init || Sinit || Xinit)
            {
                Thread_Monitor = new Thread(this.ThreadUpdateMonitor);
                Thread_Monitor.Start();
            }

            DataCenter.Print("new Coreliquid : Monitor ok");

            // Priority follows the branch order: init writes 1, else Sinit writes 2, else Xinit
            // writes 3, else 99. Example: an S device whose fan init failed but whose LCD init
            // succeeded still writes 2, because only the LCD flag is tested.
            C_Registry.SetKeyValue("Component\\Coreliquid", "IsConnected", (int)(init ? 1 : Sinit ? 2 : Xinit ? 3 : 99), RegistryValueKind.DWord);
        }


        /// <summary>
        /// Probes in a fixed order and restores only the first device found: an S LCD, else an X
        /// LCD, else the K display. The S and X paths first initialize the fan controller through
        /// device_7ZW0, then the LCD. Each path restores brightness, direction and the saved page
        /// from the registry and finally sets DataCenter.bIsMonitorRun to its own init flag. The
        /// constructor calls this with the shared mutex held.
        /// </summary>
        internal void Initialization()
        {
            // One retry counter shared by every retry loop in this method. It is reset only when a
            // loop gives up. If one loop succeeds after 10 failures, count stays at 10 and the
            // next loop gets 41 failed attempts instead of 51.
            int count = 0;
            // A loop gives up once count exceeds this. Starting from 0, that is 51 failed calls,
            // each followed by a 100 ms sleep, about 5.1 s in all.
            int reconect_count = 50;
            // Checked before the X probe. If an S device answers, neither the X LCD nor the K
            // display is tried in this call.
            if (Class_CoreliquidS360_DeviceControl.IsDeviceConnect())
            {
                DataCenter.Print("Sinit");
                // Fan controller init is separate from the LCD init below. Faninit can be false
                // while Sinit becomes true, and then no fan mode is restored but the LCD still is.
                Faninit = device_7ZW0.Init_S(PELRAVEL_7ZW0Led.Is7ZW0Connected_S(), true);
                if (Faninit)
                {
                    DataCenter.Print("Fan init");
                    // Recorded only when the fan controller came up. If Faninit is false,
                    // ModelIndex stays -1 in memory and the registry value is not rewritten.
                    ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                    C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, RegistryValueKind.DWord);

                    // Fan modes are restored only when the Engine snapshot exists and reports
                    // MBSupport above 0. Otherwise the controller keeps whatever mode it already
                    // had, and the CPU values are not seeded.
                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {
                        DataCenter.Print("Set Fan");

                        // Sends DC_Launch, then seeds the CPU values used for the OLED status from
                        // the snapshot's first entries. Math.Round rounds halves to even: a
                        // CurFreqency of 4200.5 becomes 4200 and 4201.5 becomes 4202.
                        Define_Dll.SendCommand("DC_Launch");
                        DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];
                        DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);
                        DataCenter.iCPUUsage = (int)Math.Round(DataCenter.SM_Cur.CPUusage[0]);

                        // Maps the stored fan Mode text to a controller mode: Silent 0, GameMode
                        // 2, SmartMode 5, and Customize 3 when at least one FanN key exists. A
                        // missing or unknown text gives 1. The comparison is case-sensitive, so
                        // silent falls to mode 1.
                        string stemp = C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode");
                        DataCenter.Print(stemp);
                        switch (stemp)
                        {
                            case "Customize":
                                {
                                    bool bcheck = false;
                                    // Scans keys Fan0–Fan4. A missing key leaves that row as it
                                    // was, and bcheck turns true as soon as any one key exists,
                                    // even if the other four are absent.
                                    for (int idx = 0; idx < 5; idx++)
                                    {
                                        if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx)))
                                        {
                                            bcheck = true;
                                            for (int i = 1; i < 5; i++)
                                            {
                                                // Values D1–D4 and T1–T4 fill slots 0–3. For an
                                                // integer value, the byte cast keeps only the low 8
                                                // bits in C#'s default unchecked context, so a
                                                // stored 300 becomes 44.
                                                Fan_SetDuty[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "D" + i.ToString());
                                                Fan_SetTemp[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "T" + i.ToString());
                                            }
                                            // Slots 4–6 repeat slot 3, which flattens the curve
                                            // after the fourth point. Example: D1–D4 of 20, 40, 60
                                            // and 100 give the duty row 20, 40, 60, 100, 100, 100,
                                            // 100.
                                            for (int i = 4; i < 7; i++)
                                            {
                                                Fan_SetDuty[idx][i] = Fan_SetDuty[idx][3];
                                                Fan_SetTemp[idx][i] = Fan_SetTemp[idx][3];
                                            }
                                        }
                                    }
                                    // Mode 3 sends the curves to hardware. Without any FanN key
                                    // the code uses mode 1, so curves are never sent from an
                                    // untouched zero buffer.
                                    if (bcheck) SetFanControl(3);
                                    else SetFanControl(1);
                                    break;
                                }
                            case "GameMode":
                                {
                                    SetFanControl(2);
                                    break;
                                }
                            case "Silent":
                                {
                                    SetFanControl(0);
                                    break;
                                }
                            case "SmartMode":
                                {
                                    SetFanControl(5);
                                    break;
                                }
                            default:
                                {
                                    SetFanControl(1);
                                    break;
                                }
                        }
                    }

                }
                DataCenter.Print("S series connected");
                // The LCD init runs whatever Faninit turned out to be. The page restore below
                // depends only on Sinit.
                Sinit = device_S360.Init();
                DataCenter.Print("S series init");
                DataCenter.Print("Series model: " + device_S360.ModelName_Current);
                if (Sinit)
                {
                    DataCenter.Print("Series VID: " + device_S360.VID_Current.ToString("X4"));
                    // The vendor ID is written as four uppercase hex digits; a value of 255 would
                    // be stored as 00FF.
                    C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "S360 VID", device_S360.VID_Current.ToString("X4"), RegistryValueKind.String);

                    // The stored brightness is a tenth of the device value. A missing entry writes
                    // the default 10. Text that does not parse as a byte throws into the catch and
                    // leaves 10.
                    byte bright = 10;
                    string data = "";
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                    try
                    {
                        if (!string.IsNullOrEmpty(data)) bright = Convert.ToByte(data);
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", RegistryValueKind.String);
                    }
                    catch
                    { }

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
                    // Only the exact text False turns the backlight off. Any other value,
                    // including false in lower case, keeps the stored brightness.
                    if (!string.IsNullOrEmpty(data) && data == "False") bright = 0;
                    // Sends brightness times ten, so the stored 10 becomes 100. The call is
                    // retried every 100 ms until it succeeds or the shared counter passes
                    // reconect_count.
                    while (!device_S360.SetBackLight(bright * 10))
                    {
                        Thread.Sleep(100);
                        count++;
                        if (count > reconect_count)
                        {
                            count = 0;
                            break;
                        }
                    }

                    Thread.Sleep(100);

                    // Direction codes 1, 2 and 3 become 90, 180 and 270 degrees in
                    // DataCenter.iSDirection, and any other byte becomes 0. A missing entry writes
                    // 0. Text that fails to parse leaves iSDirection at its previous value.
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                    try
                    {
                        if (!string.IsNullOrEmpty(data))
                        {
                            switch (Convert.ToByte(data))
                            {
                                case 1:
                                    DataCenter.iSDirection = 90;
                                    break;
                                case 2:
                                    DataCenter.iSDirection = 180;
                                    break;
                                case 3:
                                    DataCenter.iSDirection = 270;
                                    break;
                                default:
                                    DataCenter.iSDirection = 0;
                                    break;
                            }
                        }
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", RegistryValueKind.String);
                    }
                    catch
                    { }
                    // Applied even when reading the setting failed, using whatever iSDirection
                    // holds. The image and banner folder choices below read the same value.
                    device_S360.SetLcmDir(DataCenter.iSDirection);

                    Thread.Sleep(100);

                    // Restores the saved page. Any value other than GifImg, Banner, Clock or
                    // Weather, including a missing one, shows the hardware-monitor page.
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                    switch (data)
                    {
                        case "GifImg":
                            {
                                DataCenter.Print("Series GifImg");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
                                // Without a saved index nothing is shown for this page; the break
                                // leaves the LCD in its current mode.
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    int Index = Convert.ToInt32(data);
                                    string type = "Image";
                                    // Indexes 1–6 are built-in images with a non-identity mapping:
                                    // 1→1, 2→0, 3→5, 4→4, 5→2, 6→3. Index 0 sends nothing. Any
                                    // other value, negatives included, goes to the user-file
                                    // lookup, which finds a file only for 7 and above.
                                    switch (Index)
                                    {
                                        case 1:
                                            Set_OLED_ShowSDefImg(1);
                                            break;
                                        case 2:
                                            Set_OLED_ShowSDefImg(0);
                                            break;
                                        case 3:
                                            Set_OLED_ShowSDefImg(5);
                                            break;
                                        case 4:
                                            Set_OLED_ShowSDefImg(4);
                                            break;
                                        case 5:
                                            Set_OLED_ShowSDefImg(2);
                                            break;
                                        case 6:
                                            Set_OLED_ShowSDefImg(3);
                                            break;
                                        case 0:
                                            break;
                                        default:
                                            string file_path = "";
                                            // Reads the ImageV folder by default; 90 or 270
                                            // degrees switches to ImageH. Directory.GetFiles does
                                            // not promise any order, so which file sits at
                                            // position Index − 7 depends on the order the file
                                            // system returns. A missing folder throws into the
                                            // catch and nothing is shown.
                                            string[] filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageV\");
                                            if (DataCenter.iSDirection == 90 || DataCenter.iSDirection == 270)
                                                filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageH\");
                                            // User files start at index 7: 7 picks the first file
                                            // and 9 the third. An index past the end leaves
                                            // file_path empty, and nothing is uploaded.
                                            if ((Index - 7) > -1 && (Index - 7) < filelist.Length)
                                                file_path = filelist[Index - 7];
                                            if (file_path != "")
                                            {
                                                type = "Image";
                                                // The extension tests are case-sensitive: .mp4 and
                                                // .gif go up as Video, and anything else, .GIF
                                                // included, goes up as Image.
                                                if (file_path.Substring(file_path.Length - 4) == ".mp4")
                                                {
                                                    type = "Video";
                                                }
                                                else if (file_path.Substring(file_path.Length - 4) == ".gif")
                                                {
                                                    type = "Video";
                                                    // Looks for a matching MP4 in a Video subfolder, and
                                                    // the slicing assumes an 18-character file name. For
                                                    // ...\ImageV\abcdefghijklmn.gif, temppath is
                                                    // ...\ImageV\ and file is abcdefghijklmn. with its
                                                    // dot, so the candidate is
                                                    // ...\ImageV\Video\abcdefghijklmn.mp4. If that file
                                                    // does not exist, the GIF itself is sent as Video.
                                                    string temppath = file_path.Substring(0, file_path.Length - 18);
                                                    string file = file_path.Substring(file_path.Length - 18, 15);
                                                    if (File.Exists(temppath + @"Video\" + file + "mp4"))
                                                        file_path = temppath + @"Video\" + file + "mp4";
                                                }
                                                // Runs while this thread already owns the mutex.
                                                // Set_SOLED_UploadGIF waits on it again and adds its
                                                // own 300 ms and 500 ms pauses before uploading.
                                                Set_SOLED_UploadGIF(file_path, type);
                                            }
                                            break;
                                    }
                                }
                                catch
                                { }
                                break; 
                            }
                        case "Banner":
                            {
                                DataCenter.Print("Series Banner");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    int Index = Convert.ToInt32(data);
                                    // Defaults are one font line and speed value 7 when the
                                    // entries are missing or unreadable.
                                    int FontLine = 1;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontLines");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(data))
                                            FontLine = Convert.ToInt32(data);
                                    }
                                    catch
                                    { }
                                    int FontSpeed = 7;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(data))
                                        {
                                            // A stored speed of 1 maps to 4 and 2 maps to 7. Any
                                            // other nonempty text, such as 3, maps to 1.
                                            switch (data)
                                            {
                                                case "1":
                                                    FontSpeed = 4;
                                                    break;
                                                case "2":
                                                    FontSpeed = 7;
                                                    break;
                                                default:
                                                    FontSpeed = 1;
                                                    break;
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                    string file_path = "";
                                    // Built-in banners are swapped in pairs, 1↔4, 2↔5 and 3↔6, so
                                    // a stored 2 is sent as style 5. Zero is sent unchanged. Other
                                    // values take the user-file path below and are then sent as
                                    // style 7.
                                    switch (Index)
                                    {
                                        case 1:
                                            Index = 4;
                                            break;
                                        case 2:
                                            Index = 5;
                                            break;
                                        case 3:
                                            Index = 6;
                                            break;
                                        case 4:
                                            Index = 1;
                                            break;
                                        case 5:
                                            Index = 2;
                                            break;
                                        case 6:
                                            Index = 3;
                                            break;
                                        case 0:
                                            break;
                                        default:
                                            string[] filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerV\");
                                            if (DataCenter.iSDirection == 90 || DataCenter.iSDirection == 270)
                                                filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerH\");
                                            if ((Index - 7) > -1 && Index - 7 < filelist.Length)
                                            {
                                                file_path = filelist[Index - 7];
                                            }
                                            // Same Video-folder MP4 lookup as the image page. Here
                                            // the extension test ignores case and checks only the
                                            // last three characters, so .GIF also qualifies.
                                            if (file_path != "" && file_path.Substring(file_path.Length - 3).ToLowerInvariant() == "gif")
                                            {
                                                string temppath = file_path.Substring(0, file_path.Length - 18);
                                                string file = file_path.Substring(file_path.Length - 18, 15);
                                                if (File.Exists(temppath + @"Video\" + file + "mp4"))
                                                    file_path = temppath + @"Video\" + file + "mp4";
                                            }
                                            // Every user-file index becomes style 7, which
                                            // Set_SOLED_UploadBanner treats as an uploaded
                                            // background. When no file matched, file_path is still
                                            // empty and is passed on as the background file name.
                                            Index = 7;
                                            break;
                                    }
                                    // Sent even for index 0, unlike the image page, so style 0
                                    // with the saved lines and speed still reaches the LCD.
                                    Set_SOLED_UploadBanner(Index, FontLine, FontSpeed, file_path);
                                    Thread.Sleep(100);
                                }
                                catch
                                { }
                                break;
                            }
                        case "Clock":
                            {
                                DataCenter.Print("Series Clock");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    // ClockType is stored 1-based, and subtracting one gives the
                                    // device index. A stored 0 gives -1, which the byte cast turns
                                    // into 255. Set_OLED_ShowSClock then swaps 3 and 4 before
                                    // sending.
                                    Set_OLED_ShowSClock((byte)(Convert.ToByte(data) - 1));
                                }
                                catch
                                { }
                                break;
                            }
                        case "Weather":
                            {
                                DataCenter.Print("Series Weather");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "WeatherSwitch");
                                // This test ignores case, so True and true both turn live weather
                                // on, unlike the exact False test used for LCD_Switch.
                                if (!string.IsNullOrEmpty(data) && data.ToLowerInvariant() == "true")
                                {
                                    // Restarts the weather source before the timer exists. Because
                                    // FirstInit is still true here, the restart always happens,
                                    // whatever LastUpdateTime holds.
                                    Set_OLED_ShowSWeather();

                                    // Created after Set_OLED_ShowSWeather, because that call stops
                                    // and disposes any earlier timer. 10800000 ms is 3 hours. Each
                                    // tick restarts smartRGB without pausing the loop or taking
                                    // the mutex.
                                    _timerWeather = new System.Timers.Timer(10800000);
                                    _timerWeather.Elapsed += OnTimedEvent;
                                    _timerWeather.AutoReset = true;
                                    _timerWeather.Enabled = true;
                                }
                                else
                                {
                                    string file_path = "";
                                    // Check weather switch.  If weather switch = false, show weather switch picture.
                                    int curr_aspectRatio = DataCenter.iSDirection;      // Get screen direction.
                                    // With weather off, shows a stored picture chosen by
                                    // orientation: the _h file for 90 or 270 degrees, the _v file
                                    // otherwise. Nothing is sent if the file is missing.
                                    if (curr_aspectRatio == 90 || curr_aspectRatio == 270)
                                        file_path = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_h.png";
                                    else
                                        file_path = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_v.png";

                                    // Check picture file exist.
                                    if (File.Exists(file_path))
                                        Set_SOLED_UploadGIF(file_path, "Image");
                                }
                                break;
                            }
                        default:
                            { 
                                DataCenter.Print("Series default");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list");
                                try
                                {
                                    // Fifteen display slots, all off to start.
                                    bool[] list = new bool[15] { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        string[] list_temp = data.Split(';');
                                        // Needs at least 15 semicolon-separated fields. With
                                        // fewer, indexing throws, the catch below swallows it, and
                                        // the page is left unset. Only the exact text 1 turns a
                                        // slot on.
                                        for (int idx = 0; idx < 15; idx++)
                                            list[idx] = (list_temp[idx] == "1");
                                    }
                                    else
                                    {
                                        // Without a saved list, slots 1, 4 and 5 are shown.
                                        list[1] = true;
                                        list[4] = true;
                                        list[5] = true;
                                    }
                                    // Style 3 is kept when no design index is stored or the stored
                                    // text is not 1–4.
                                    int Style = 3;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWDesignIndex");
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        try
                                        {
                                            // Design 1 maps to style 3, 2 to 1, 3 to 2 and 4 to 4;
                                            // any other text keeps 3.
                                            switch (data)
                                            {
                                                case "1":
                                                    Style = 3;
                                                    break;
                                                case "2":
                                                    Style = 1;
                                                    break;
                                                case "3":
                                                    Style = 2;
                                                    break;
                                                case "4":
                                                    Style = 4;
                                                    break;
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                    // Called while this thread already owns the mutex.
                                    // ShowSHWMonitor clears bIsMonitorRun, waits 300 ms, waits on
                                    // the mutex again and releases it once.
                                    ShowSHWMonitor(list, Style);

                                    // Slot 9 is the FPS item. Turning it on starts FPS detection
                                    // only when DetectFPS.Initialization returns 1, and turning it
                                    // off pauses a detector that is running. DetectFPS.bInit then
                                    // tells the monitor loop whether to read FPS.
                                    if (list[9])   // Check if(FPS == true)
                                    {
                                        if (DetectFPS.Initialization() == 1)    // Initialization and Check if return 1.
                                        {
                                            DetectFPS.Resume();
                                            DetectFPS.bInit = true;
                                        }
                                    }
                                    else if (DetectFPS.CheckDetectFPS())
                                    {
                                        DetectFPS.Pass();
                                        DetectFPS.bInit = false;
                                    }
                                    DataCenter.Print("S360 Set_OLED_ShowHWMonitor - Setting");
                                }
                                catch
                                { }
                                break; 
                            }

                    }
                    
                }
                // Overrides the true that the helper calls above leave in bIsMonitorRun. Polling
                // therefore runs only when the S LCD itself initialized.
                DataCenter.bIsMonitorRun = Sinit;
                DataCenter.Print("bIsMonitorRun - " + DataCenter.bIsMonitorRun.ToString());

                // Recorded on every S path, even when Sinit is false, using whatever firmware
                // version the device object holds.
                if (device_S360.IsSupportHwm1314)
                {
                    DataCenter.Print("Support HWM(13)(14), FW ver: " + device_S360.FwVersion_Current.ToString());
                    Support1314 = true;
                }
                else
                {
                    DataCenter.Print("Not support HWM(13)(14), FW ver: " + device_S360.FwVersion_Current.ToString());
                    Support1314 = false;
                }
                // Only the three exact model names below set ModelSeries. Any other name keeps -1.
                if (device_S360.ModelName_Current != "" || device_S360.ModelName_Current != string.Empty)
                {
                    DataCenter.Print("Read ModelName = " + device_S360.ModelName_Current);
                    if (device_S360.ModelName_Current == "S280")
                        ModelSeries = (int)Enum_CoreliquidModel.S280_108mm;
                    else if (device_S360.ModelName_Current == "S360")
                        ModelSeries = (int)Enum_CoreliquidModel.S360_120mm;
                    else if (device_S360.ModelName_Current == "S360(MEG)")
                        ModelSeries = (int)Enum_CoreliquidModel.S360_120mm_MEG;
                }

            }
            else if (Class_CoreliquidX360_DeviceControl.IsDeviceConnect())
            {
                // X path. It repeats the S sequence with device_X360: fan controller first, then
                // LCD, brightness, direction and page. It sets no model series, and its Weather
                // page creates no refresh timer.
                DataCenter.Print("Xinit");
                // Init_X replaces Init_S. As on the S path, the fan result is independent of the
                // LCD result.
                Faninit = device_7ZW0.Init_X(PELRAVEL_7ZW0Led.Is7ZW0Connected_X(), true);
                if (Faninit)
                {
                    DataCenter.Print("Fan init");
                    ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                    C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, RegistryValueKind.DWord);

                    // Same MBSupport gate, CPU seeding and mode mapping as the S path. Custom
                    // curves are read into the same Fan_SetDuty and Fan_SetTemp rows.
                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {
                        DataCenter.Print("Set Fan");

                        Define_Dll.SendCommand("DC_Launch");
                        DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];
                        DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);
                        DataCenter.iCPUUsage = (int)Math.Round(DataCenter.SM_Cur.CPUusage[0]);

                        string stemp = C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode");
                        DataCenter.Print(stemp);
                        switch (stemp)
                        {
                            case "Customize":
                                {
                                    bool bcheck = false;
                                    for (int idx = 0; idx < 5; idx++)
                                    {
                                        if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx)))
                                        {
                                            bcheck = true;
                                            for (int i = 1; i < 5; i++)
                                            {
                                                Fan_SetDuty[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "D" + i.ToString());
                                                Fan_SetTemp[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "T" + i.ToString());
                                            }
                                            for (int i = 4; i < 7; i++)
                                            {
                                                Fan_SetDuty[idx][i] = Fan_SetDuty[idx][3];
                                                Fan_SetTemp[idx][i] = Fan_SetTemp[idx][3];
                                            }
                                        }
                                    }
                                    if (bcheck) SetFanControl(3);
                                    else SetFanControl(1);
                                    break;
                                }
                            case "GameMode":
                                {
                                    SetFanControl(2);
                                    break;
                                }
                            case "Silent":
                                {
                                    SetFanControl(0);
                                    break;
                                }
                            case "SmartMode":
                                {
                                    SetFanControl(5);
                                    break;
                                }
                            default:
                                {
                                    SetFanControl(1);
                                    break;
                                }
                        }
                    }

                }
                DataCenter.Print("X360 connected");
                // Initializes the X LCD. Its VID goes to a separate X360 VID registry value.
                Xinit = device_X360.Init();
                DataCenter.Print("X360 init");
                if (Xinit)
                {
                    DataCenter.Print("X360 VID: " + device_X360.VID_Current.ToString("X4"));
                    C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "X360 VID", device_X360.VID_Current.ToString("X4"), RegistryValueKind.String);

                    byte bright = 10;
                    string data = "";
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                    try
                    {
                        if (!string.IsNullOrEmpty(data)) bright = Convert.ToByte(data);
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", RegistryValueKind.String);
                    }
                    catch
                    { }

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
                    if (!string.IsNullOrEmpty(data) && data == "False") bright = 0;
                    // The counter is still 0 here, because no earlier retry loop runs on this
                    // path. The backlight therefore gets the full 51 attempts.
                    while (!device_X360.SetBackLight(bright * 10))
                    {
                        Thread.Sleep(100);
                        count++;
                        if (count > reconect_count)
                        {
                            count = 0;
                            break;
                        }
                    }

                    Thread.Sleep(100);


                    // Same direction codes as the S path, stored in the same
                    // DataCenter.iSDirection field that later uploads read.
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                    try
                    {
                        if (!string.IsNullOrEmpty(data))
                        {
                            switch (Convert.ToByte(data))
                            {
                                case 1:
                                    DataCenter.iSDirection = 90;
                                    break;
                                case 2:
                                    DataCenter.iSDirection = 180;
                                    break;
                                case 3:
                                    DataCenter.iSDirection = 270;
                                    break;
                                default:
                                    DataCenter.iSDirection = 0;
                                    break;
                            }
                        }
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", RegistryValueKind.String);
                    }
                    catch
                    { }
                    // Applied even when the setting was unreadable, as on the S path.
                    device_X360.SetLcmDir(DataCenter.iSDirection);

                    Thread.Sleep(100);

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                    // Same page restore as the S path. The helpers route to device_X360 because
                    // Sinit is false and Xinit is now true.
                    switch (data)
                    {
                        case "GifImg":
                            {
                                DataCenter.Print("X360 GifImg");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    int Index = Convert.ToInt32(data);
                                    string type = "Image";
                                    // Same built-in image mapping as the S path; user files come
                                    // from the same ImageV or ImageH folders.
                                    switch (Index)
                                    {
                                        case 1:
                                            Set_OLED_ShowSDefImg(1);
                                            break;
                                        case 2:
                                            Set_OLED_ShowSDefImg(0);
                                            break;
                                        case 3:
                                            Set_OLED_ShowSDefImg(5);
                                            break;
                                        case 4:
                                            Set_OLED_ShowSDefImg(4);
                                            break;
                                        case 5:
                                            Set_OLED_ShowSDefImg(2);
                                            break;
                                        case 6:
                                            Set_OLED_ShowSDefImg(3);
                                            break;
                                        case 0:
                                            break;
                                        default:
                                            string file_path = "";
                                            string[] filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageV\");
                                            if (DataCenter.iSDirection == 90 || DataCenter.iSDirection == 270)
                                                filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageH\");
                                            if ((Index - 7) > -1 && (Index - 7) < filelist.Length)
                                                file_path = filelist[Index - 7];
                                            if (file_path != "")
                                            {
                                                type = "Image";
                                                if (file_path.Substring(file_path.Length - 4) == ".mp4")
                                                {
                                                    type = "Video";
                                                }
                                                else if (file_path.Substring(file_path.Length - 4) == ".gif")
                                                {
                                                    type = "Video";
                                                    string temppath = file_path.Substring(0, file_path.Length - 18);
                                                    string file = file_path.Substring(file_path.Length - 18, 15);
                                                    if (File.Exists(temppath + @"Video\" + file + "mp4"))
                                                        file_path = temppath + @"Video\" + file + "mp4";
                                                }
                                                Set_SOLED_UploadGIF(file_path, type);
                                            }
                                            break;
                                    }
                                }
                                catch
                                { }
                                break;
                            }
                        case "Banner":
                            {
                                DataCenter.Print("X360 Banner");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    int Index = Convert.ToInt32(data);
                                    int FontLine = 1;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontLines");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(data))
                                            FontLine = Convert.ToInt32(data);
                                    }
                                    catch
                                    { }
                                    int FontSpeed = 7;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(data))
                                        {
                                            switch (data)
                                            {
                                                case "1":
                                                    FontSpeed = 4;
                                                    break;
                                                case "2":
                                                    FontSpeed = 7;
                                                    break;
                                                default:
                                                    FontSpeed = 1;
                                                    break;
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                    string file_path = "";
                                    // Same pairwise banner swap and style-7 rule for user files as
                                    // the S path.
                                    switch (Index)
                                    {
                                        case 1:
                                            Index = 4;
                                            break;
                                        case 2:
                                            Index = 5;
                                            break;
                                        case 3:
                                            Index = 6;
                                            break;
                                        case 4:
                                            Index = 1;
                                            break;
                                        case 5:
                                            Index = 2;
                                            break;
                                        case 6:
                                            Index = 3;
                                            break;
                                        case 0:
                                            break;
                                        default:
                                            string[] filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerV\");
                                            if (DataCenter.iSDirection == 90 || DataCenter.iSDirection == 270)
                                                filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerH\");
                                            if ((Index - 7) > -1 && Index - 7 < filelist.Length)
                                            {
                                                file_path = filelist[Index - 7];
                                            }
                                            if (file_path != "" && file_path.Substring(file_path.Length - 3).ToLowerInvariant() == "gif")
                                            {
                                                string temppath = file_path.Substring(0, file_path.Length - 18);
                                                string file = file_path.Substring(file_path.Length - 18, 15);
                                                if (File.Exists(temppath + @"Video\" + file + "mp4"))
                                                    file_path = temppath + @"Video\" + file + "mp4";
                                            }
                                            Index = 7;
                                            break;
                                    }
                                    // Same banner call as the S path. It reaches device_X360
                                    // because only Xinit is set.
                                    Set_SOLED_UploadBanner(Index, FontLine, FontSpeed, file_path);
                                    Thread.Sleep(100);
                                }
                                catch
                                { }
                                break;
                            }
                        case "Clock":
                            {
                                DataCenter.Print("X360 Clock");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    Set_OLED_ShowSClock((byte)(Convert.ToByte(data) - 1));
                                }
                                catch
                                { }
                                break;
                            }
                        case "Weather":
                            {
                                DataCenter.Print("X360 Weather");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "WeatherSwitch");
                                // On this path, turning weather on creates no 3-hour refresh
                                // timer.
                                if (!string.IsNullOrEmpty(data) && data.ToLowerInvariant() == "true")
                                {
                                    // FirstInit is still true during construction, so this call
                                    // always restarts smartRGB before switching the LCD.
                                    Set_OLED_ShowSWeather();
                                }
                                else
                                {
                                    string file_path = "";
                                    // Check weather switch.  If weather switch = false, show weather switch picture.
                                    int curr_aspectRatio = DataCenter.iSDirection;      // Get screen direction.
                                    if (curr_aspectRatio == 90 || curr_aspectRatio == 270)
                                        file_path = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_h.png";
                                    else
                                        file_path = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_v.png";

                                    // Check picture file exist.
                                    if (File.Exists(file_path))
                                        Set_SOLED_UploadGIF(file_path, "Image");
                                }
                                break;
                            }
                        default:
                            {
                                DataCenter.Print("X360 default");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list");
                                try
                                {
                                    bool[] list = new bool[15] { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        string[] list_temp = data.Split(';');
                                        // Needs the same 15 fields as the S path; a shorter list
                                        // throws into the catch and no page is set.
                                        for (int idx = 0; idx < 15; idx++)
                                            list[idx] = (list_temp[idx] == "1");
                                    }
                                    else
                                    {
                                        list[1] = true;
                                        list[4] = true;
                                        list[5] = true;
                                    }
                                    int Style = 3;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWDesignIndex");
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        try
                                        {
                                            switch (data)
                                            {
                                                case "1":
                                                    Style = 3;
                                                    break;
                                                case "2":
                                                    Style = 1;
                                                    break;
                                                case "3":
                                                    Style = 2;
                                                    break;
                                                case "4":
                                                    Style = 4;
                                                    break;
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                    // Same call as the S path; the layout goes to device_X360.
                                    ShowSHWMonitor(list, Style);

                                    if (list[9])   // Check if(FPS == true)
                                    {
                                        if (DetectFPS.Initialization() == 1)    // Initialization and Check if return 1.
                                        {
                                            DetectFPS.Resume();
                                            DetectFPS.bInit = true;
                                        }
                                    }
                                    else if (DetectFPS.CheckDetectFPS())
                                    {
                                        DetectFPS.Pass();
                                        DetectFPS.bInit = false;
                                    }
                                    DataCenter.Print("X360 Set_OLED_ShowHWMonitor - Setting");
                                }
                                catch
                                { }
                                break;
                            }

                    }

                }
                // Overrides whatever the helper calls left in bIsMonitorRun, so polling follows
                // the X LCD's own init result.
                DataCenter.bIsMonitorRun = Xinit;
                DataCenter.Print("bIsMonitorRun - " + DataCenter.bIsMonitorRun.ToString());

                // Recorded on every X path, whether or not Xinit is true.
                if (device_X360.IsSupportHwm1314)
                {
                    DataCenter.Print("Support HWM(13)(14), FW ver: " + device_X360.FwVersion_Current.ToString());
                    Support1314 = true;
                }
                else
                {
                    DataCenter.Print("Not support HWM(13)(14), FW ver: " + device_X360.FwVersion_Current.ToString());
                    Support1314 = false;
                }
            }
            else
            {
                // Reached only when neither LCD answers. Here device_7ZW0 drives both fans and
                // display, so fan setup and every display command go through it, and its retry
                // loops share count.
                init = device_7ZW0.Init_K(PELRAVEL_7ZW0Led.Is7ZW0Connected_K(), true);
                if (init)
                {
                    DataCenter.Print("init");
                    ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                    C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, RegistryValueKind.DWord);
                    if (ModelIndex != -1)
                    {
                        DataCenter.Print("Read ModelIndex = " + ModelIndex.ToString());
                        // Known ModelIndex values 0x31, 0x30 and 0x32 map to the three model enum
                        // values. Any other value keeps ModelSeries at -1.
                        if (ModelIndex == 0x31)
                            ModelSeries = (int)Enum_CoreliquidModel.R240_120mm;
                        else if (ModelIndex == 0x30)
                            ModelSeries = (int)Enum_CoreliquidModel.R280_140mm;
                        else if (ModelIndex == 0x32)
                            ModelSeries = (int)Enum_CoreliquidModel.R360_120mm_x3;
                    }
                    else
                    {
                        DataCenter.Print("Read ModelIndex fail, value = " + ModelIndex.ToString());
                    }

                    // Same fan restore as the S path, except that iCPUUsage is not seeded here.
                    // The K display calls below send only frequency and temperature.
                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {
                        DataCenter.Print("Set Fan");

                        Define_Dll.SendCommand("DC_Launch");
                        DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];
                        DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);

                        string stemp = C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode");
                        DataCenter.Print(stemp);
                        switch (stemp)
                        {
                            case "Customize":
                                {
                                    bool bcheck = false;
                                    for (int idx = 0; idx < 5; idx++)
                                    {
                                        if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx)))
                                        {
                                            bcheck = true;
                                            for (int i = 1; i < 5; i++)
                                            {
                                                Fan_SetDuty[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "D" + i.ToString());
                                                Fan_SetTemp[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "T" + i.ToString());
                                            }
                                            for (int i = 4; i < 7; i++)
                                            {
                                                Fan_SetDuty[idx][i] = Fan_SetDuty[idx][3];
                                                Fan_SetTemp[idx][i] = Fan_SetTemp[idx][3];
                                            }
                                        }
                                    }
                                    if (bcheck) SetFanControl(3);
                                    else SetFanControl(1);
                                    break;
                                }
                            case "GameMode":
                                {
                                    SetFanControl(2);
                                    break;
                                }
                            case "Silent":
                                {
                                    SetFanControl(0);
                                    break;
                                }
                            case "SmartMode":
                                {
                                    SetFanControl(5);
                                    break;
                                }
                            default:
                                {
                                    SetFanControl(1);
                                    break;
                                }
                        }
                    }

                    // Brightness and direction are kept as raw bytes. The direction code goes to
                    // the device unchanged, not mapped to degrees, and DataCenter.iSDirection is
                    // not touched.
                    byte bright = 10;
                    byte dir = 0;
                    string data = "";
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                    try
                    {
                        if (!string.IsNullOrEmpty(data)) bright = Convert.ToByte(data);
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", RegistryValueKind.String);
                    }
                    catch
                    { }

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                    try
                    {
                        // A missing direction writes 0, and unparseable text keeps 0.
                        if (!string.IsNullOrEmpty(data)) dir = Convert.ToByte(data);
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", RegistryValueKind.String);
                    }
                    catch
                    { }
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
                    try
                    {
                        // A null value simply fails the comparison. Only the exact text False
                        // turns the display dark.
                        if (data == "False") bright = 0;
                    }
                    catch
                    { }
                    // Brightness times ten is cast to a byte: the stored 10 becomes 100, but 26
                    // gives 260, which wraps to 4. Both settings go out in one call, retried like
                    // the others.
                    while (!device_7ZW0.Set_OLED_BrightnessAndDirection((byte)(bright * 10), dir))
                    {
                        Thread.Sleep(100);
                        count++;
                        if (count > reconect_count)
                        {
                            count = 0;
                            break;
                        }
                    }

                    Thread.Sleep(100);
                    // Dispatches on the same page names as the S and X paths, but has no Weather
                    // case, so a stored Weather page shows the hardware monitor instead.
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                    switch (data)
                    {
                        case "GifImg":
                            {
                                DataCenter.Print("GifImg");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    int GifIndex = Convert.ToInt32(data);
                                    // Profiles 0–5 are built in and shown with type 0 and their
                                    // index. Any other number, such as 8, shows type 1 with index
                                    // 0, the same call Set_OLED_UploadGIF makes after an upload.
                                    if (GifIndex >= 0 && GifIndex <= 5)
                                    {
                                        // The stored text is parsed again as a byte; it already
                                        // parsed as an int in range 0–5, so this parse cannot
                                        // fail.
                                        while (!device_7ZW0.Set_OLED_ShowProfile(0, Convert.ToByte(data)))
                                        {
                                            Thread.Sleep(100);
                                            count++;
                                            if (count > reconect_count)
                                            {
                                                count = 0;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Selects the uploaded profile with the retry budget that
                                        // remains.
                                        while (!device_7ZW0.Set_OLED_ShowProfile(1, 0))
                                        {
                                            Thread.Sleep(100);
                                            count++;
                                            if (count > reconect_count)
                                            {
                                                count = 0;
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch
                                { }
                                break;
                            }
                        case "Banner":
                            {
                                DataCenter.Print("Banner");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
                                if (!string.IsNullOrEmpty(data))
                                {
                                    try
                                    {
                                        int BannerIndex = Convert.ToInt32(data);
                                        // Banners 0–3 are built in. Anything else shows type 1
                                        // with index 0, matching the call Set_OLED_UploadBanner
                                        // makes after an upload.
                                        if (BannerIndex >= 0 && BannerIndex <= 3)
                                        {
                                            while (!device_7ZW0.Set_OLED_ShowBanner(0, Convert.ToByte(data)))
                                            {
                                                Thread.Sleep(100);
                                                count++;
                                                if (count > reconect_count)
                                                {
                                                    count = 0;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            while (!device_7ZW0.Set_OLED_ShowBanner(1, 0))
                                            {
                                                Thread.Sleep(100);
                                                count++;
                                                if (count > reconect_count)
                                                {
                                                    count = 0;
                                                    break;
                                                }
                                            }
                                        }
                                        // The pause runs only when the index parsed, before the
                                        // text is sent.
                                        Thread.Sleep(100);
                                    }
                                    catch
                                    { }
                                }
                                // Banner text is sent even when the index entry was empty or
                                // unreadable.
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Banner Text");
                                if (!string.IsNullOrEmpty(data))
                                {
                                    // One space is appended before sending; Set_OLED_USER_Message
                                    // in this class sends its text without that space.
                                    while (!device_7ZW0.Set_OLED_USER_Message(data + " "))
                                    {
                                        Thread.Sleep(100);
                                        count++;
                                        if (count > reconect_count)
                                        {
                                            count = 0;
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        case "Clock":
                            {
                                DataCenter.Print("Clock");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    // Uses the same 1-based ClockType as the S path, without the
                                    // 3/4 swap that Set_OLED_ShowSClock applies. A stored 0 wraps
                                    // to 255 as there.
                                    while (!device_7ZW0.Set_OLED_ShowClock((byte)(Convert.ToByte(data) - 1)))
                                    {
                                        Thread.Sleep(100);
                                        count++;
                                        if (count > reconect_count)
                                        {
                                            count = 0;
                                            break;
                                        }
                                    }
                                }
                                catch
                                { }
                                break;
                            }
                        default:
                            {
                                DataCenter.Print("default");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list");
                                try
                                {
                                    // Seven slots for this display. Entry 5 is on when stored
                                    // field 5 or field 7 is 1. Field 7 is read only when field 5
                                    // is not 1, because || short-circuits. Seven fields then
                                    // suffice, and otherwise eight are needed; a shorter list
                                    // throws into the catch and the page is not set.
                                    bool[] list = new bool[7];
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        DataCenter.Print("HW_list value: " + data.ToString());
                                        string[] list_temp = data.Split(';');
                                        list[0] = (list_temp[0] == "1");
                                        list[1] = (list_temp[1] == "1");
                                        list[2] = (list_temp[2] == "1");
                                        list[3] = (list_temp[3] == "1");
                                        list[4] = (list_temp[4] == "1");
                                        list[5] = (list_temp[5] == "1" || list_temp[7] == "1");
                                        list[6] = (list_temp[6] == "1");
                                    }
                                    else
                                    {
                                        DataCenter.Print("HW_list = string.Empty");
                                        list[1] = true;
                                        list[4] = true;
                                        list[5] = true;
                                    }
                                    // The list is sent with true as the second argument and
                                    // retried like the other calls.
                                    while (!device_7ZW0.Set_OLED_ShowHWMonitor(list, true))
                                    {
                                        Thread.Sleep(100);
                                        count++;
                                        if (count > reconect_count)
                                        {
                                            count = 0;
                                            break;
                                        }
                                    }
                                    DataCenter.Print("Set_OLED_ShowHWMonitor - Setting");
                                }
                                catch
                                { }
                                break;
                            }
                    }

                    // Optional upload delay copied to device_7ZW0. A missing or unreadable value
                    // keeps the device's current setting.
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Upload_Sleep_Time");
                    try
                    {
                        if (!string.IsNullOrEmpty(data)) device_7ZW0.Upload_Sleep_Time = Convert.ToInt32(data);
                    }
                    catch
                    { }
                }
                // Set last, so the loop polls only when the K display initialized. Any true left
                // by SetFanControl is overridden.
                DataCenter.bIsMonitorRun = init;
                DataCenter.Print("bIsMonitorRun - " + DataCenter.bIsMonitorRun.ToString());
            }
        }

        /// <summary>
        /// Reconnect check for the K display, run under the shared mutex. While init is false it
        /// repeats the K start-up: fan mode, then brightness and direction, then the
        /// hardware-monitor list. The return value comes from a fresh Init_K probe with false as
        /// its second argument. A display that came up earlier but fails that probe therefore
        /// reports false while init stays true.
        /// </summary>
        internal bool IsConnected()
        {
            DataCenter.Print("IsConnected");
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            {}
            bool result = false;
            // The full restore runs only while init is false; once the display is up, later calls
            // only re-probe.
            if (!init)
            {
                init = device_7ZW0.Init_K(PELRAVEL_7ZW0Led.Is7ZW0Connected_K(), true);
                if (init)
                {
                    ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                    C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, RegistryValueKind.DWord);
                    // Same fan restore gate and mode mapping as Initialization's K path.
                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {
                        Define_Dll.SendCommand("DC_Launch");
                        DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];
                        DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);

                        string stemp = C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode");
                        DataCenter.Print(stemp);
                        switch (stemp)
                        {
                            case "Customize":
                                {
                                    bool bcheck = false;
                                    for (int idx = 0; idx < 5; idx++)
                                    {
                                        if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx)))
                                        {
                                            bcheck = true;
                                            for (int i = 1; i < 5; i++)
                                            {
                                                Fan_SetDuty[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "D" + i.ToString());
                                                Fan_SetTemp[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "T" + i.ToString());
                                            }
                                            for (int i = 4; i < 7; i++)
                                            {
                                                Fan_SetDuty[idx][i] = Fan_SetDuty[idx][3];
                                                Fan_SetTemp[idx][i] = Fan_SetTemp[idx][3];
                                            }
                                        }
                                    }
                                    if (bcheck) SetFanControl(3);
                                    else SetFanControl(1);
                                    break;
                                }
                            case "GameMode":
                                {
                                    SetFanControl(2);
                                    break;
                                }
                            case "Silent":
                                {
                                    SetFanControl(0);
                                    break;
                                }
                            case "SmartMode":
                                {
                                    SetFanControl(5);
                                    break;
                                }
                            default:
                                {
                                    SetFanControl(1);
                                    break;
                                }
                        }
                    }

                    byte bright = 10;
                    byte dir = 0;
                    string data = "";
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                    try
                    {
                        if (!string.IsNullOrEmpty(data)) bright = Convert.ToByte(data);
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", RegistryValueKind.String);
                    }
                    catch
                    { }

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                    try
                    {
                        if (!string.IsNullOrEmpty(data)) dir = Convert.ToByte(data);
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", RegistryValueKind.String);
                    }
                    catch
                    { }
                    // Single attempt without retry, and LCD_Switch is not read on this path.
                    device_7ZW0.Set_OLED_BrightnessAndDirection((byte)(bright * 10), dir);

                    Thread.Sleep(100);

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list");
                    try
                    {
                        // An all-false list is sent first, then the stored list after a one-second
                        // wait. Only the first six fields are read, so slot 6 stays off and a list
                        // of fewer than six fields throws into the catch after the clearing send.
                        bool[] list = new bool[7] { false, false, false, false, false, false, false };
                        device_7ZW0.Set_OLED_ShowHWMonitor(list, true);
                        DataCenter.Print("Set_OLED_ShowHWMonitor - cancel");
                        // Join on the current thread with a timeout simply blocks for 1000 ms, and
                        // the mutex stays held during that time.
                        Thread.CurrentThread.Join(1000);
                        if (!string.IsNullOrEmpty(data))
                        {
                            string[] list_temp = data.Split(';');
                            list[0] = (list_temp[0] == "1");
                            list[1] = (list_temp[1] == "1");
                            list[2] = (list_temp[2] == "1");
                            list[3] = (list_temp[3] == "1");
                            list[4] = (list_temp[4] == "1");
                            list[5] = (list_temp[5] == "1");
                        }
                        device_7ZW0.Set_OLED_ShowHWMonitor(list, true);
                        DataCenter.Print("Set_OLED_ShowHWMonitor - Setting");
                    }
                    catch
                    { }
                }
                // Updates the loop flag from the retry outcome. It is assigned only inside the
                // !init branch.
                DataCenter.bIsMonitorRun = init;
            }

            // With init still false after the retry, no probe is made and false is returned.
            result = init;
            if (result)
            {
                // Re-probes even when init was already true, so the method reports this probe, not
                // the cached flag.
                result = device_7ZW0.Init_K(PELRAVEL_7ZW0Led.Is7ZW0Connected_K(), false);
            }
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            {}
            DataCenter.Print(result == true ? "TRUE" : "FALSE");
            return result;
        }

        /// <summary>
        /// Reconnect check for the S path under the shared mutex. The fan controller and the S LCD
        /// are retried separately while their flags are false. A newly initialized LCD gets the
        /// same brightness, direction and page restore as Initialization. Returns true only if both
        /// flags are set and both re-probes succeed.
        /// </summary>
        internal bool IsSConnected()
        {
            DataCenter.Print("IsSConnected");
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            {}
            bool result = false;
            // Fan setup is retried only while Faninit is false; a controller that came up earlier
            // is not reconfigured.
            if (!Faninit)
            {
                Faninit = device_7ZW0.Init_S(PELRAVEL_7ZW0Led.Is7ZW0Connected_S(), true);
                if (Faninit)
                {
                    DataCenter.Print("Fan init");
                    ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                    C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, RegistryValueKind.DWord);
                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {
                        DataCenter.Print("Set Fan");

                        Define_Dll.SendCommand("DC_Launch");
                        DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];
                        DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);
                        DataCenter.iCPUUsage = (int)Math.Round(DataCenter.SM_Cur.CPUusage[0]);
                        string stemp = C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode");
                        DataCenter.Print(stemp);
                        switch (stemp)
                        {
                            case "Customize":
                                {
                                    bool bcheck = false;
                                    for (int idx = 0; idx < 5; idx++)
                                    {
                                        if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx)))
                                        {
                                            bcheck = true;
                                            for (int i = 1; i < 5; i++)
                                            {
                                                Fan_SetDuty[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "D" + i.ToString());
                                                Fan_SetTemp[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "T" + i.ToString());
                                            }
                                            for (int i = 4; i < 7; i++)
                                            {
                                                Fan_SetDuty[idx][i] = Fan_SetDuty[idx][3];
                                                Fan_SetTemp[idx][i] = Fan_SetTemp[idx][3];
                                            }
                                        }
                                    }
                                    if (bcheck) SetFanControl(3);
                                    else SetFanControl(1);
                                    break;
                                }
                            case "GameMode":
                                {
                                    SetFanControl(2);
                                    break;
                                }
                            case "Silent":
                                {
                                    SetFanControl(0);
                                    break;
                                }
                            case "SmartMode":
                                {
                                    SetFanControl(5);
                                    break;
                                }
                            default:
                                {
                                    SetFanControl(1);
                                    break;
                                }
                        }
                    }
                }
            }
            // The LCD is retried only while Sinit is false. Nothing here reads the model name or
            // Support1314.
            if (!Sinit)
            {
                Sinit = device_S360.Init();
                if (Sinit)
                {
                    DataCenter.Print("IsSConnected");
                    DataCenter.Print("Series VID: " + device_S360.VID_Current.ToString("X4"));
                    C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "S360 VID", device_S360.VID_Current.ToString("X4"), RegistryValueKind.String);

                    // A local retry counter, so the 51-attempt budget starts fresh on every
                    // reconnect.
                    int count = 0;
                    int reconect_count = 50;
                    byte bright = 10;
                    string data = "";
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                    try
                    {
                        if (!string.IsNullOrEmpty(data)) bright = Convert.ToByte(data);
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", RegistryValueKind.String);
                    }
                    catch
                    { }

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
                    if (!string.IsNullOrEmpty(data) && data == "False") bright = 0;
                    while (!device_S360.SetBackLight(bright * 10))
                    {
                        Thread.Sleep(100);
                        count++;
                        if (count > reconect_count)
                        {
                            count = 0;
                            break;
                        }
                    }

                    Thread.Sleep(100);

                    // Same direction codes as Initialization, stored in the shared
                    // DataCenter.iSDirection.
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                    try
                    {
                        if (!string.IsNullOrEmpty(data))
                        {
                            switch (Convert.ToByte(data))
                            {
                                case 1:
                                    DataCenter.iSDirection = 90;
                                    break;
                                case 2:
                                    DataCenter.iSDirection = 180;
                                    break;
                                case 3:
                                    DataCenter.iSDirection = 270;
                                    break;
                                default:
                                    DataCenter.iSDirection = 0;
                                    break;
                            }
                        }
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", RegistryValueKind.String);
                    }
                    catch
                    { }
                    device_S360.SetLcmDir(DataCenter.iSDirection);

                    Thread.Sleep(100);

                    // Same page dispatch as Initialization's S path. Its Weather case creates no
                    // refresh timer.
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                    switch (data)
                    {
                        case "GifImg":
                            {
                                DataCenter.Print("S360 GifImg");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    // Same index mapping and user-file rules as Initialization's
                                    // image page.
                                    int Index = Convert.ToInt32(data);
                                    string type = "Image";
                                    switch (Index)
                                    {
                                        case 1:
                                            Set_OLED_ShowSDefImg(1);
                                            break;
                                        case 2:
                                            Set_OLED_ShowSDefImg(0);
                                            break;
                                        case 3:
                                            Set_OLED_ShowSDefImg(5);
                                            break;
                                        case 4:
                                            Set_OLED_ShowSDefImg(4);
                                            break;
                                        case 5:
                                            Set_OLED_ShowSDefImg(2);
                                            break;
                                        case 6:
                                            Set_OLED_ShowSDefImg(3);
                                            break;
                                        case 0:
                                            break;
                                        default:
                                            string file_path = "";
                                            string[] filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageV\");
                                            if (DataCenter.iSDirection == 90 || DataCenter.iSDirection == 270)
                                                filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageH\");
                                            if ((Index - 7) > -1 && (Index - 7) < filelist.Length)
                                                file_path = filelist[Index - 7];
                                            if (file_path != "")
                                            {
                                                type = "Image";
                                                if (file_path.Substring(file_path.Length - 4) == ".mp4")
                                                {
                                                    type = "Video";
                                                }
                                                else if (file_path.Substring(file_path.Length - 4) == ".gif")
                                                {
                                                    type = "Video";
                                                    string temppath = file_path.Substring(0, file_path.Length - 18);
                                                    string file = file_path.Substring(file_path.Length - 18, 15);
                                                    if (File.Exists(temppath + @"Video\" + file + "mp4"))
                                                        file_path = temppath + @"Video\" + file + "mp4";
                                                }
                                                Set_SOLED_UploadGIF(file_path, type);
                                            }
                                            break;
                                    }
                                }
                                catch
                                { }
                                break;
                            }
                        case "Banner":
                            {
                                DataCenter.Print("S360 Banner");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    // Same pairwise banner swap, default speed 7 and style-7 rule
                                    // for user files as Initialization.
                                    int Index = Convert.ToInt32(data);
                                    int FontLine = 1;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontLines");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(data))
                                            FontLine = Convert.ToInt32(data);
                                    }
                                    catch
                                    { }
                                    int FontSpeed = 7;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(data))
                                        {
                                            switch (data)
                                            {
                                                case "1":
                                                    FontSpeed = 4;
                                                    break;
                                                case "2":
                                                    FontSpeed = 7;
                                                    break;
                                                default:
                                                    FontSpeed = 1;
                                                    break;
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                    string file_path = "";
                                    switch (Index)
                                    {
                                        case 1:
                                            Index = 4;
                                            break;
                                        case 2:
                                            Index = 5;
                                            break;
                                        case 3:
                                            Index = 6;
                                            break;
                                        case 4:
                                            Index = 1;
                                            break;
                                        case 5:
                                            Index = 2;
                                            break;
                                        case 6:
                                            Index = 3;
                                            break;
                                        case 0:
                                            break;
                                        default:
                                            string[] filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerV\");
                                            if (DataCenter.iSDirection == 90 || DataCenter.iSDirection == 270)
                                                filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerH\");
                                            if ((Index - 7) > -1 && Index - 7 < filelist.Length)
                                            {
                                                file_path = filelist[Index - 7];
                                            }
                                            if (file_path != "" && file_path.Substring(file_path.Length - 3).ToLowerInvariant() == "gif")
                                            {
                                                string temppath = file_path.Substring(0, file_path.Length - 18);
                                                string file = file_path.Substring(file_path.Length - 18, 15);
                                                if (File.Exists(temppath + @"Video\" + file + "mp4"))
                                                    file_path = temppath + @"Video\" + file + "mp4";
                                            }
                                            Index = 7;
                                            break;
                                    }
                                    Set_SOLED_UploadBanner(Index, FontLine, FontSpeed, file_path);
                                    Thread.Sleep(100);
                                }
                                catch
                                { }
                                break;
                            }
                        case "Clock":
                            {
                                DataCenter.Print("S360 Clock");
                                // Same 1-based ClockType and wrap of 0 to 255 as Initialization.
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    Set_OLED_ShowSClock((byte)(Convert.ToByte(data) - 1));
                                }
                                catch
                                { }
                                break;
                            }
                        case "Weather":
                            {
                                DataCenter.Print("S360 Weather");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "WeatherSwitch");
                                // When weather is on, FirstInit may be false by now, so smartRGB
                                // restarts only if LastUpdateTime is missing, unreadable or at
                                // least 3 hours old.
                                if (!string.IsNullOrEmpty(data) && data.ToLowerInvariant() == "true")
                                    Set_OLED_ShowSWeather();
                                else
                                {
                                    string file_path = "";
                                    // Check weather switch.  If weather switch = false, show weather switch picture.
                                    int curr_aspectRatio = DataCenter.iSDirection;      // Get screen direction.
                                    if (curr_aspectRatio == 90 || curr_aspectRatio == 270)
                                        file_path = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_h.png";
                                    else
                                        file_path = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_v.png";

                                    // Check picture file exist.
                                    if (File.Exists(file_path))
                                        Set_SOLED_UploadGIF(file_path, "Image");
                                }
                                break;
                            }
                        default:
                            {
                                DataCenter.Print("S360 default");
                                // Same 15-field requirement; a shorter list throws into the catch
                                // and no page is set.
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list");
                                try
                                {
                                    bool[] list = new bool[15] { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        string[] list_temp = data.Split(';');
                                        for (int idx = 0; idx < 15; idx++)
                                            list[idx] = (list_temp[idx] == "1");
                                    }
                                    else
                                    {
                                        list[1] = true;
                                        list[4] = true;
                                        list[5] = true;
                                    }
                                    int Style = 3;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWDesignIndex");
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        try
                                        {
                                            switch (data)
                                            {
                                                case "1":
                                                    Style = 3;
                                                    break;
                                                case "2":
                                                    Style = 1;
                                                    break;
                                                case "3":
                                                    Style = 2;
                                                    break;
                                                case "4":
                                                    Style = 4;
                                                    break;
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                    ShowSHWMonitor(list, Style);

                                    if (list[9])   // Check if(FPS == true)
                                    {
                                        if (DetectFPS.Initialization() == 1)    // Initialization and Check if return 1.
                                        {
                                            DetectFPS.Resume();
                                            DetectFPS.bInit = true;
                                        }
                                    }
                                    else if (DetectFPS.CheckDetectFPS())
                                    {
                                        DetectFPS.Pass();
                                        DetectFPS.bInit = false;
                                    }
                                    DataCenter.Print("S360 Set_OLED_ShowHWMonitor - Setting");
                                }
                                catch
                                { }
                                break;
                            }
                    }
                }
                // bIsMonitorRun follows only the LCD retry. It is left alone when Sinit was
                // already true.
                DataCenter.bIsMonitorRun = Sinit;
            }

            // Both the fan controller and the LCD must be up. Example: Faninit true and Sinit
            // false returns false without any re-probe.
            result = Faninit && Sinit;
            if (result)
            {
                // Init_S gets false as its second argument here, unlike the true used during
                // setup. device_S360.Init() is called again as the LCD probe, and both must
                // succeed.
                result = device_7ZW0.Init_S(PELRAVEL_7ZW0Led.Is7ZW0Connected_S(), false) && device_S360.Init();
            }
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            {}
            DataCenter.Print(result == true ? "TRUE" : "FALSE");
            return result;
        }

        /// <summary>
        /// Mirror of IsSConnected for the X LCD, using Init_X and device_X360, with the same retry
        /// rules, restore steps and return condition.
        /// </summary>
        internal bool IsXConnected()
        {
            DataCenter.Print("IsXConnected");
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }
            bool result = false;
            // Fan retry happens only while Faninit is false, as in IsSConnected.
            if (!Faninit)
            {
                Faninit = device_7ZW0.Init_X(PELRAVEL_7ZW0Led.Is7ZW0Connected_X(), true);
                if (Faninit)
                {
                    DataCenter.Print("Fan init");
                    ModelIndex = PELRAVEL_7ZW0Led.ModelIndex;
                    C_Registry.SetKeyValue("Component\\Coreliquid", "ModelIndex", ModelIndex, RegistryValueKind.DWord);
                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {
                        DataCenter.Print("Set Fan");

                        Define_Dll.SendCommand("DC_Launch");
                        DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];
                        DataCenter.iCPUUsage = (int)Math.Round(DataCenter.SM_Cur.CPUusage[0]);
                        DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);

                        string stemp = C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode");
                        DataCenter.Print(stemp);
                        switch (stemp)
                        {
                            case "Customize":
                                {
                                    bool bcheck = false;
                                    for (int idx = 0; idx < 5; idx++)
                                    {
                                        if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx)))
                                        {
                                            bcheck = true;
                                            for (int i = 1; i < 5; i++)
                                            {
                                                Fan_SetDuty[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "D" + i.ToString());
                                                Fan_SetTemp[idx][i - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", idx), "T" + i.ToString());
                                            }
                                            for (int i = 4; i < 7; i++)
                                            {
                                                Fan_SetDuty[idx][i] = Fan_SetDuty[idx][3];
                                                Fan_SetTemp[idx][i] = Fan_SetTemp[idx][3];
                                            }
                                        }
                                    }
                                    if (bcheck) SetFanControl(3);
                                    else SetFanControl(1);
                                    break;
                                }
                            case "GameMode":
                                {
                                    SetFanControl(2);
                                    break;
                                }
                            case "Silent":
                                {
                                    SetFanControl(0);
                                    break;
                                }
                            case "SmartMode":
                                {
                                    SetFanControl(5);
                                    break;
                                }
                            default:
                                {
                                    SetFanControl(1);
                                    break;
                                }
                        }
                    }
                }
            }
            // The LCD is retried only while Xinit is false.
            if (!Xinit)
            {
                Xinit = device_X360.Init();
                if (Xinit)
                {
                    DataCenter.Print("IsSConnected");
                    DataCenter.Print("X360 VID: " + device_X360.VID_Current.ToString("X4"));
                    C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "X360 VID", device_X360.VID_Current.ToString("X4"), RegistryValueKind.String);

                    // A local retry counter with a fresh 51-attempt budget for the backlight.
                    int count = 0;
                    int reconect_count = 50;
                    byte bright = 10;
                    string data = "";
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Brightness");
                    try
                    {
                        if (!string.IsNullOrEmpty(data)) bright = Convert.ToByte(data);
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Brightness", "10", RegistryValueKind.String);
                    }
                    catch
                    { }

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch");
                    if (!string.IsNullOrEmpty(data) && data == "False") bright = 0;
                    while (!device_X360.SetBackLight(bright * 10))
                    {
                        Thread.Sleep(100);
                        count++;
                        if (count > reconect_count)
                        {
                            count = 0;
                            break;
                        }
                    }

                    Thread.Sleep(100);

                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction");
                    try
                    {
                        if (!string.IsNullOrEmpty(data))
                        {
                            switch (Convert.ToByte(data))
                            {
                                case 1:
                                    DataCenter.iSDirection = 90;
                                    break;
                                case 2:
                                    DataCenter.iSDirection = 180;
                                    break;
                                case 3:
                                    DataCenter.iSDirection = 270;
                                    break;
                                default:
                                    DataCenter.iSDirection = 0;
                                    break;
                            }
                        }
                        else C_Registry.SetKeyValue("Component\\Coreliquid\\LCD", "Direction", "0", RegistryValueKind.String);
                    }
                    catch
                    { }
                    device_X360.SetLcmDir(DataCenter.iSDirection);

                    Thread.Sleep(100);

                    // Same page dispatch as Initialization's X path; no weather timer is created
                    // here either.
                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                    switch (data)
                    {
                        case "GifImg":
                            {
                                DataCenter.Print("X360 GifImg");
                                // Same built-in image mapping and user-file lookup as the other
                                // paths.
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    int Index = Convert.ToInt32(data);
                                    string type = "Image";
                                    switch (Index)
                                    {
                                        case 1:
                                            Set_OLED_ShowSDefImg(1);
                                            break;
                                        case 2:
                                            Set_OLED_ShowSDefImg(0);
                                            break;
                                        case 3:
                                            Set_OLED_ShowSDefImg(5);
                                            break;
                                        case 4:
                                            Set_OLED_ShowSDefImg(4);
                                            break;
                                        case 5:
                                            Set_OLED_ShowSDefImg(2);
                                            break;
                                        case 6:
                                            Set_OLED_ShowSDefImg(3);
                                            break;
                                        case 0:
                                            break;
                                        default:
                                            string file_path = "";
                                            string[] filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageV\");
                                            if (DataCenter.iSDirection == 90 || DataCenter.iSDirection == 270)
                                                filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\ImageH\");
                                            if ((Index - 7) > -1 && (Index - 7) < filelist.Length)
                                                file_path = filelist[Index - 7];
                                            if (file_path != "")
                                            {
                                                type = "Image";
                                                if (file_path.Substring(file_path.Length - 4) == ".mp4")
                                                {
                                                    type = "Video";
                                                }
                                                else if (file_path.Substring(file_path.Length - 4) == ".gif")
                                                {
                                                    type = "Video";
                                                    string temppath = file_path.Substring(0, file_path.Length - 18);
                                                    string file = file_path.Substring(file_path.Length - 18, 15);
                                                    if (File.Exists(temppath + @"Video\" + file + "mp4"))
                                                        file_path = temppath + @"Video\" + file + "mp4";
                                                }
                                                Set_SOLED_UploadGIF(file_path, type);
                                            }
                                            break;
                                    }
                                }
                                catch
                                { }
                                break;
                            }
                        case "Banner":
                            {
                                DataCenter.Print("X360 Banner");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    // Same banner index, line and speed handling as the other
                                    // paths.
                                    int Index = Convert.ToInt32(data);
                                    int FontLine = 1;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontLines");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(data))
                                            FontLine = Convert.ToInt32(data);
                                    }
                                    catch
                                    { }
                                    int FontSpeed = 7;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed");
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(data))
                                        {
                                            switch (data)
                                            {
                                                case "1":
                                                    FontSpeed = 4;
                                                    break;
                                                case "2":
                                                    FontSpeed = 7;
                                                    break;
                                                default:
                                                    FontSpeed = 1;
                                                    break;
                                            }
                                        }
                                    }
                                    catch
                                    { }


                                    string file_path = "";
                                    switch (Index)
                                    {
                                        case 1:
                                            Index = 4;
                                            break;
                                        case 2:
                                            Index = 5;
                                            break;
                                        case 3:
                                            Index = 6;
                                            break;
                                        case 4:
                                            Index = 1;
                                            break;
                                        case 5:
                                            Index = 2;
                                            break;
                                        case 6:
                                            Index = 3;
                                            break;
                                        case 0:
                                            break;
                                        default:
                                            string[] filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerV\");
                                            if (DataCenter.iSDirection == 90 || DataCenter.iSDirection == 270)
                                                filelist = Directory.GetFiles(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerH\");
                                            if ((Index - 7) > -1 && Index - 7 < filelist.Length)
                                            {
                                                file_path = filelist[Index - 7];
                                            }
                                            if (file_path != "" && file_path.Substring(file_path.Length - 3).ToLowerInvariant() == "gif")
                                            {
                                                string temppath = file_path.Substring(0, file_path.Length - 18);
                                                string file = file_path.Substring(file_path.Length - 18, 15);
                                                if (File.Exists(temppath + @"Video\" + file + "mp4"))
                                                    file_path = temppath + @"Video\" + file + "mp4";
                                            }
                                            Index = 7;
                                            break;
                                    }
                                    Set_SOLED_UploadBanner(Index, FontLine, FontSpeed, file_path);
                                    Thread.Sleep(100);
                                }
                                catch
                                { }
                                break;
                            }
                        case "Clock":
                            {
                                DataCenter.Print("X360 Clock");
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "ClockType");
                                if (string.IsNullOrEmpty(data)) break;
                                try
                                {
                                    Set_OLED_ShowSClock((byte)(Convert.ToByte(data) - 1));
                                }
                                catch
                                { }
                                break;
                            }
                        case "Weather":
                            {
                                DataCenter.Print("X360 Weather");
                                // A weather page restarts smartRGB only if LastUpdateTime is
                                // missing, unreadable or stale, or FirstInit is still true.
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "WeatherSwitch");
                                if (!string.IsNullOrEmpty(data) && data.ToLowerInvariant() == "true")
                                    Set_OLED_ShowSWeather();
                                else
                                {
                                    string file_path = "";
                                    // Check weather switch.  If weather switch = false, show weather switch picture.
                                    int curr_aspectRatio = DataCenter.iSDirection;      // Get screen direction.
                                    if (curr_aspectRatio == 90 || curr_aspectRatio == 270)
                                        file_path = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_h.png";
                                    else
                                        file_path = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_v.png";

                                    // Check picture file exist.
                                    if (File.Exists(file_path))
                                        Set_SOLED_UploadGIF(file_path, "Image");
                                }
                                break;
                            }
                        default:
                            {
                                DataCenter.Print("X360 default");
                                // Same 15-field hardware-monitor list as the other S and X paths.
                                data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "HM_list");
                                try
                                {
                                    bool[] list = new bool[15] { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        string[] list_temp = data.Split(';');
                                        for (int idx = 0; idx < 15; idx++)
                                            list[idx] = (list_temp[idx] == "1");
                                    }
                                    else
                                    {
                                        list[1] = true;
                                        list[4] = true;
                                        list[5] = true;
                                    }
                                    int Style = 3;
                                    data = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentHWDesignIndex");
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        try
                                        {
                                            switch (data)
                                            {
                                                case "1":
                                                    Style = 3;
                                                    break;
                                                case "2":
                                                    Style = 1;
                                                    break;
                                                case "3":
                                                    Style = 2;
                                                    break;
                                                case "4":
                                                    Style = 4;
                                                    break;
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                    ShowSHWMonitor(list, Style);

                                    if (list[9])   // Check if(FPS == true)
                                    {
                                        if (DetectFPS.Initialization() == 1)    // Initialization and Check if return 1.
                                        {
                                            DetectFPS.Resume();
                                            DetectFPS.bInit = true;
                                        }
                                    }
                                    else if (DetectFPS.CheckDetectFPS())
                                    {
                                        DetectFPS.Pass();
                                        DetectFPS.bInit = false;
                                    }
                                    DataCenter.Print("X360 Set_OLED_ShowHWMonitor - Setting");
                                }
                                catch
                                { }
                                break;
                            }
                    }
                }
                // Follows the LCD retry only and is left alone when Xinit was already true.
                DataCenter.bIsMonitorRun = Xinit;
            }

            // Same rule as IsSConnected: Faninit and Xinit must both be set, then both devices are
            // probed again.
            result = Faninit && Xinit;
            if (result)
            {
                result = device_7ZW0.Init_X(PELRAVEL_7ZW0Led.Is7ZW0Connected_X(), false) && device_X360.Init();
            }
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.Print(result == true ? "TRUE" : "FALSE");
            return result;
        }

        /// <summary>
        /// Polling loop on Thread_Monitor. While bIsMonitorRun is true, each pass takes the shared
        /// mutex, refreshes sensors, reads cooler status and pushes CPU data. It then sends K-only
        /// GPU and clock data, or S and X LCD payloads with PSU and FPS values, bumps a registry
        /// heartbeat, releases the mutex and waits 300 ms. DataCenter.bIsMonitorBreak is checked
        /// after every step and ends the loop with the mutex released.
        /// </summary>
        public void ThreadUpdateMonitor()
        {
            // Both handshake flags are cleared at start. bIsMonitorOut turns true only when the
            // method leaves, after a break or an exception.
            DataCenter.bIsMonitorBreak = false;
            DataCenter.bIsMonitorOut = false;
            try
            {
                // Set CheckCoreliquid count.
                int count = 0;
                // The heartbeat in the MB registry key starts at 0 and goes up once per pass that
                // reaches the end of the run block.
                C_Registry.SetKeyValue("MB", "CheckCoreliquid", count, RegistryValueKind.DWord);
                int Test_count = 0;


                while (true)
                {
                    // With no device flag set, the loop only idles, sending DC_Close when
                    // MBSupport is 2.
                    if (init || Sinit || Xinit)
                    {
                        // Command methods set this flag false, wait 300 ms, then take the mutex. A
                        // pass already in progress keeps the mutex until it finishes, and later
                        // passes skip all device work until the flag is true again.
                        if (DataCenter.bIsMonitorRun)
                        {
                            try
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    // Waits without a timeout, so a command method holding the
                                    // mutex delays the whole pass.
                                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                                }
                            }
                            catch
                            { }

                            // The sensor refresh runs first, inside the mutex, before any value is
                            // sent.
                            DataCenter.monitor.GetMonitorInCelsius();
                            // Every break path releases the mutex before leaving, so the handle is
                            // not left owned by this thread when the loop ends.
                            if (DataCenter.bIsMonitorBreak)
                            {
                                try
                                {
                                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                    {
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                    }
                                    break;
                                }
                                catch
                                { break; }
                            }

                            Test_count = 0;
                            // Retry pattern used throughout the loop. The call runs before the
                            // count test, so with Test_count below 5 it can run up to six times
                            // with five 150 ms sleeps, about 750 ms. It stops early when
                            // IsHandleAvailable reports false.
                            while (!(device_7ZW0.FanControl.Get_CoolerStatus()) && Test_count < 5)
                            {
                                DataCenter.Print("Get CoolerStatus false");
                                if (!(device_7ZW0.IsHandleAvailable())) break;
                                Thread.Sleep(150);
                                Test_count++;
                            }
                            if (DataCenter.bIsMonitorBreak)
                            {
                                try
                                {
                                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                    {
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                    }
                                    break;
                                }
                                catch
                                { break; }
                            }
                            Test_count = 0;
                            // CPU values go to device_7ZW0 on every path, the S and X paths
                            // included.
                            while (!(device_7ZW0.Set_OLED_CPUStatus(DataCenter.iCPUFreq, DataCenter.iCPUTemp)) && Test_count < 5)
                            {
                                DataCenter.Print("Set OLED CPU false");
                                if (!(device_7ZW0.IsHandleAvailable())) break;
                                Thread.Sleep(150);
                                Test_count++;
                            }
                            // A break request set during the CPU send is seen here, before any GPU
                            // or LCD data is sent.
                            if (DataCenter.bIsMonitorBreak)
                            {
                                try
                                {
                                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                    {
                                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                    }
                                    break;
                                }
                                catch
                                { break; }
                            }
                            // GPU and clock updates go only to the K display.
                            if (init)
                            {
                                // Skipped while DataCenter.iGPUMemFreq is 0 or below.
                                if (DataCenter.iGPUMemFreq > 0)
                                {
                                    Test_count = 0;
                                    while (!(device_7ZW0.Set_OLED_GPUStatus(DataCenter.iGPUMemFreq, DataCenter.iGPUUsage)) && Test_count < 5)
                                    {
                                        DataCenter.Print("Set OLED GPU false");
                                        if (!(device_7ZW0.IsHandleAvailable())) break;
                                        Thread.Sleep(150);
                                        Test_count++;
                                    }
                                }
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        break;
                                    }
                                    catch
                                    { break; }
                                }
                                Test_count = 0;
                                // Sends the current local time every pass, with the same
                                // up-to-six-tries retry.
                                while (!(device_7ZW0.Set_OLED_Clock(DateTime.Now)) && Test_count < 5)
                                {
                                    DataCenter.Print("Set OLED Clock Data false");
                                    if (!(device_7ZW0.IsHandleAvailable())) break;
                                    Thread.Sleep(150);
                                    Test_count++;
                                }
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        break;
                                    }
                                    catch
                                    { break; }
                                }
                            }

                            // Copies the shared readings into the S LCD's fields; they all go out
                            // together in SendHostHWMonitorInfo below.
                            if (Sinit)
                            {
                                device_S360.iCpu_Freq = DataCenter.iCPUFreq;
                                device_S360.iCpu_Temp = DataCenter.iCPUTemp;
                                device_S360.iCpu_Usage = DataCenter.iCPUUsage;
                                // GPU fields are updated only when iGPUMemFreq is above 0;
                                // otherwise the LCD keeps its previous GPU values.
                                if (DataCenter.iGPUMemFreq > 0)
                                {
                                    device_S360.iGpu_Freq = DataCenter.iGPUMemFreq;
                                    device_S360.iGpu_Usage = DataCenter.iGPUUsage;
                                    device_S360.iGpu_Temp = DataCenter.iGPUTemp;
                                }
                                // Liquid temperature and fan speeds come from
                                // device_7ZW0.FanControl after the Get_CoolerStatus call above.
                                // Fan1 feeds the radiator field, Fan4 the block field and Fan5 the
                                // pump field.
                                device_S360.iLiquid_Temp = device_7ZW0.FanControl.Temperature_Outlet;
                                device_S360.iRaditor_Fan = device_7ZW0.FanControl.Fan1.Speed;
                                device_S360.iWator_Block_Fan = device_7ZW0.FanControl.Fan4.Speed;
                                device_S360.iPump_Fan = device_7ZW0.FanControl.Fan5.Speed;
                                try
                                {
                                    #region  Get PSU info
                                    // The first S or X pass skips the PSU query and flips
                                    // FirstInit, and later passes query every time. Exceptions
                                    // from GetPSUInfo are logged here and do not stop the loop.
                                    if (FirstInit)
                                        FirstInit = false;
                                    else
                                        GetPSUInfo();
                                    #endregion
                                }
                                catch (Exception ex)
                                {
                                    DataCenter.Print(ex.ToString());
                                }

                                if (DataCenter.bIsMonitorBreak)
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        break;
                                    }
                                    catch
                                    { break; }
                                }
                                // FPS is read only when detection was turned on and Initialization
                                // again returns 1; otherwise 0 is sent.
                                if (DetectFPS.bInit && DetectFPS.Initialization() == 1)    // Initialization and Check if return 1.
                                {
                                    uint FPSValue = DetectFPS.GetFPS();
                                    // The uint is cast to int first, so values above int.MaxValue
                                    // become negative and are sent as 0.
                                    device_S360.iFps = (int)FPSValue > 0 ? (int)FPSValue : 0;
                                }
                                else device_S360.iFps = 0;
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        break;
                                    }
                                    catch
                                    { break; }
                                }

                                Test_count = 0;
                                // Sends every field set above in one call, with the same
                                // up-to-six-tries retry.
                                while (!device_S360.SendHostHWMonitorInfo() && Test_count < 5)
                                {
                                    if (!device_S360.IsHandleAvailable()) break;
                                    Thread.Sleep(150);
                                    Test_count++;
                                }
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        break;
                                    }
                                    catch
                                    { break; }
                                }
                            }

                            // The X LCD gets the same payload from the same sources as the S block
                            // above. A pass with both flags set would query the PSU twice.
                            if (Xinit)
                            {
                                device_X360.iCpu_Freq = DataCenter.iCPUFreq;
                                device_X360.iCpu_Temp = DataCenter.iCPUTemp;
                                device_X360.iCpu_Usage = DataCenter.iCPUUsage;
                                if (DataCenter.iGPUMemFreq > 0)
                                {
                                    device_X360.iGpu_Freq = DataCenter.iGPUMemFreq;
                                    device_X360.iGpu_Usage = DataCenter.iGPUUsage;
                                    device_X360.iGpu_Temp = DataCenter.iGPUTemp;
                                }
                                device_X360.iLiquid_Temp = device_7ZW0.FanControl.Temperature_Outlet;
                                device_X360.iRaditor_Fan = device_7ZW0.FanControl.Fan1.Speed;
                                device_X360.iWator_Block_Fan = device_7ZW0.FanControl.Fan4.Speed;
                                device_X360.iPump_Fan = device_7ZW0.FanControl.Fan5.Speed;
                                try
                                {
                                    #region  Get PSU info
                                    if (FirstInit)
                                        FirstInit = false;
                                    else
                                        GetPSUInfo();
                                    #endregion
                                }
                                catch (Exception ex)
                                {
                                    DataCenter.Print(ex.ToString());
                                }

                                if (DataCenter.bIsMonitorBreak)
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        break;
                                    }
                                    catch
                                    { break; }
                                }
                                if (DetectFPS.bInit && DetectFPS.Initialization() == 1)    // Initialization and Check if return 1.
                                {
                                    uint FPSValue = DetectFPS.GetFPS();
                                    device_X360.iFps = (int)FPSValue > 0 ? (int)FPSValue : 0;
                                }
                                else device_X360.iFps = 0;
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        break;
                                    }
                                    catch
                                    { break; }
                                }

                                Test_count = 0;
                                while (!device_X360.SendHostHWMonitorInfo() && Test_count < 5)
                                {
                                    if (!device_X360.IsHandleAvailable()) break;
                                    Thread.Sleep(150);
                                    Test_count++;
                                }
                                if (DataCenter.bIsMonitorBreak)
                                {
                                    try
                                    {
                                        if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                        {
                                            Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                        }
                                        break;
                                    }
                                    catch
                                    { break; }
                                }
                            }

                            // Once count passes 16777215, it restarts at 1, and the increment
                            // below writes 2.
                            if (count > 16777215) count = 1;
                            count++;
                            // Written once per completed pass, so a value that keeps changing
                            // shows the loop is still running.
                            C_Registry.SetKeyValue("MB", "CheckCoreliquid", (count), RegistryValueKind.DWord);

                            // Released before the sleep, so command methods can take the mutex
                            // during the 300 ms gap.
                            try
                            {
                                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                                {
                                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                                }
                            }
                            catch
                            { }

                            if (DataCenter.bIsMonitorBreak) break;
                        }

                        // Checked again outside the run block, so a break request is seen even
                        // while bIsMonitorRun is false.
                        if (DataCenter.bIsMonitorBreak) break;

                        // The condition is never true, so SpinUntil just waits out its 300 ms
                        // timeout.
                        System.Threading.SpinWait.SpinUntil(() => false, 300);
                    }
                    else
                    {
                        // Sends DC_Close only when MBSupport is exactly 2, and repeats it every
                        // 300 ms while no device flag is set.
                        if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport == 2)
                            Define_Dll.SendCommand("DC_Close");
                        if (DataCenter.bIsMonitorBreak) break;

                        System.Threading.SpinWait.SpinUntil(() =>
                        {
                            return false;
                        }, 300);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop. The release here is attempted whether or not this
                // thread holds the mutex, and a failure is swallowed.
                try
                {
                    if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                    {
                        Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                    }
                }
                catch
                { }
                DataCenter.Print("Thread Error : " + ex.Message);
            }
            // Reached after a break or an exception, never while passes are still running.
            DataCenter.bIsMonitorOut = true;
        }

        /// <summary>
        /// Queries a PSU module for its readings and copies four of them into whichever LCD is
        /// active. Zero readings are debounced through PSU_Count. Only the monitor loop calls this,
        /// inside the shared mutex, and that loop logs any exception thrown here.
        /// </summary>
        public void GetPSUInfo()
        {
            int PSU_Id = 0;
            
            #region Find PSU module
            // Scans every module. If several match, the last one's ID wins, and an ID of 0 means
            // none matched.
            for (int n = 0; n < DataCenter.PlatformInfo.ModuleInfo.Count; n++)
            {
                if (DataCenter.PlatformInfo.ModuleInfo[n].Component.Contains("Power Supply Unit"))
                {
                    PSU_Id = DataCenter.PlatformInfo.ModuleInfo[n].ID;
                }
            }
            #endregion
            if (PSU_Id != 0)
            {
                #region Get PSU TEMP

                byte[] data = Encoding.ASCII.GetBytes("GetPSUData");
                // Sends the ASCII command GetPSUData to that module and decodes the reply as
                // UTF-8. If the reply array were null, GetString would throw into the caller's
                // catch.
                byte[] aReceive = C_Client.SendData(PSU_Id, data);
                String aa = Encoding.UTF8.GetString(aReceive);
                GetPSUData PSU_GetStatus = null;
                // Three replies mean no data: the not-connected text, an empty string and a single
                // NUL character. They skip the update and leave the LCD's PSU fields as they were.
                if (aa != "Not connected device" && aa != string.Empty && aa != "\0")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    GetPSUData bb = serializer.Deserialize<GetPSUData>(aa);

                    // Only an empty or missing array is checked. Indexes 16–19 are read below, so
                    // the array needs at least 20 entries.
                    if (bb._PSU_Data == null || bb._PSU_Data.Length == 0)
                    {
                        DataCenter.Print("Receive PSU data array is empty.");
                        return;
                    }
                    PSU_GetStatus = bb;

                    // S takes precedence: with Sinit true, the method returns before the X block.
                    if (Sinit)
                    {
                        // Zero in wattage (16), efficiency (17) or temperature (18) counts as a
                        // suspect read. The fan value (19) is not tested.
                        if (PSU_GetStatus._PSU_Data[16] == 0 || PSU_GetStatus._PSU_Data[17] == 0 || PSU_GetStatus._PSU_Data[18] == 0)
                        {
                            PSU_Count = PSU_Count + 1;
                            // The first four suspect reads in a row are logged and ignored, and
                            // the fifth is applied. Example: zeros on four passes leave PSU_Count
                            // at 4, and the fifth applies the zeros and resets the count to 0.
                            if (PSU_Count < 5)
                            {
                                DataCenter.Print("==============================");
                                DataCenter.Print("PSU Data is 0.");
                                DataCenter.Print("OutputWattage: " + PSU_GetStatus._PSU_Data[16].ToString());
                                DataCenter.Print("Efficiency: " + PSU_GetStatus._PSU_Data[17].ToString());
                                DataCenter.Print("Temperature: " + PSU_GetStatus._PSU_Data[18].ToString());
                                DataCenter.Print("Fan: " + PSU_GetStatus._PSU_Data[19].ToString());
                                return;
                            }
                            else
                            {
                                device_S360.iPSU_Fan = Convert.ToInt32(PSU_GetStatus._PSU_Data[19]);
                                device_S360.iPsu_Temp = Convert.ToInt32(PSU_GetStatus._PSU_Data[18]);
                                device_S360.iPsu_OutputWattage = Convert.ToInt32(PSU_GetStatus._PSU_Data[16]);
                                device_S360.iPsu_Efficiency = Convert.ToInt32(PSU_GetStatus._PSU_Data[17]);
                                PSU_Count = 0;
                                DataCenter.Print("Receive 0 over 5 times. Update data of PSU.");
                                return;
                            }
                        }
                        // A normal read applies all four values and ends any suspect streak.
                        device_S360.iPSU_Fan = Convert.ToInt32(PSU_GetStatus._PSU_Data[19]);
                        device_S360.iPsu_Temp = Convert.ToInt32(PSU_GetStatus._PSU_Data[18]);
                        device_S360.iPsu_OutputWattage = Convert.ToInt32(PSU_GetStatus._PSU_Data[16]);
                        device_S360.iPsu_Efficiency = Convert.ToInt32(PSU_GetStatus._PSU_Data[17]);
                        PSU_Count = 0;
                        return;
                    }
                    // Same debounce and field copy for the X LCD, reached only when Sinit is
                    // false.
                    if (Xinit)
                    {
                        if (PSU_GetStatus._PSU_Data[16] == 0 || PSU_GetStatus._PSU_Data[17] == 0 || PSU_GetStatus._PSU_Data[18] == 0)
                        {
                            PSU_Count = PSU_Count + 1;
                            if (PSU_Count < 5)
                            {
                                DataCenter.Print("==============================");
                                DataCenter.Print("PSU Data is 0.");
                                DataCenter.Print("OutputWattage: " + PSU_GetStatus._PSU_Data[16].ToString());
                                DataCenter.Print("Efficiency: " + PSU_GetStatus._PSU_Data[17].ToString());
                                DataCenter.Print("Temperature: " + PSU_GetStatus._PSU_Data[18].ToString());
                                DataCenter.Print("Fan: " + PSU_GetStatus._PSU_Data[19].ToString());
                                return;
                            }
                            else
                            {
                                device_X360.iPSU_Fan = Convert.ToInt32(PSU_GetStatus._PSU_Data[19]);
                                device_X360.iPsu_Temp = Convert.ToInt32(PSU_GetStatus._PSU_Data[18]);
                                device_X360.iPsu_OutputWattage = Convert.ToInt32(PSU_GetStatus._PSU_Data[16]);
                                device_X360.iPsu_Efficiency = Convert.ToInt32(PSU_GetStatus._PSU_Data[17]);
                                PSU_Count = 0;
                                DataCenter.Print("Receive 0 over 5 times. Update data of PSU.");
                                return;
                            }
                        }
                        device_X360.iPSU_Fan = Convert.ToInt32(PSU_GetStatus._PSU_Data[19]);
                        device_X360.iPsu_Temp = Convert.ToInt32(PSU_GetStatus._PSU_Data[18]);
                        device_X360.iPsu_OutputWattage = Convert.ToInt32(PSU_GetStatus._PSU_Data[16]);
                        device_X360.iPsu_Efficiency = Convert.ToInt32(PSU_GetStatus._PSU_Data[17]);
                        PSU_Count = 0;
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Applies one mode to all five fans; mode 3 also copies the seven-point curves from
        /// Fan_SetDuty and Fan_SetTemp. The method pauses the monitor loop, takes the mutex, sends
        /// the fan and temperature configurations, refreshes the CPU status on device_7ZW0 and
        /// turns polling back on. Returns the AND of the two configuration sends.
        /// </summary>
        internal bool SetFanControl(byte iMode)
        {
            DataCenter.Print("iMode : " + iMode.ToString());
            bool result = true;
            device_7ZW0.FanControl.Fan1.Mode = iMode;
            device_7ZW0.FanControl.Fan2.Mode = iMode;
            device_7ZW0.FanControl.Fan3.Mode = iMode;
            device_7ZW0.FanControl.Fan4.Mode = iMode;
            device_7ZW0.FanControl.Fan5.Mode = iMode;

            // Only mode 3 carries curves. Other modes leave each fan's Configure values as they
            // were before this call.
            if (iMode == 3)
            {
                device_7ZW0.FanControl.Fan1.Configure_Duty_0 = Fan_SetDuty[0][0];
                device_7ZW0.FanControl.Fan1.Configure_Duty_1 = Fan_SetDuty[0][1];
                device_7ZW0.FanControl.Fan1.Configure_Duty_2 = Fan_SetDuty[0][2];
                device_7ZW0.FanControl.Fan1.Configure_Duty_3 = Fan_SetDuty[0][3];
                device_7ZW0.FanControl.Fan1.Configure_Duty_4 = Fan_SetDuty[0][4];
                device_7ZW0.FanControl.Fan1.Configure_Duty_5 = Fan_SetDuty[0][5];
                device_7ZW0.FanControl.Fan1.Configure_Duty_6 = Fan_SetDuty[0][6];
                device_7ZW0.FanControl.Fan1.Configure_Temp_0 = Fan_SetTemp[0][0];
                device_7ZW0.FanControl.Fan1.Configure_Temp_1 = Fan_SetTemp[0][1];
                device_7ZW0.FanControl.Fan1.Configure_Temp_2 = Fan_SetTemp[0][2];
                device_7ZW0.FanControl.Fan1.Configure_Temp_3 = Fan_SetTemp[0][3];
                device_7ZW0.FanControl.Fan1.Configure_Temp_4 = Fan_SetTemp[0][4];
                device_7ZW0.FanControl.Fan1.Configure_Temp_5 = Fan_SetTemp[0][5];
                device_7ZW0.FanControl.Fan1.Configure_Temp_6 = Fan_SetTemp[0][6];

                device_7ZW0.FanControl.Fan2.Configure_Duty_0 = Fan_SetDuty[1][0];
                device_7ZW0.FanControl.Fan2.Configure_Duty_1 = Fan_SetDuty[1][1];
                device_7ZW0.FanControl.Fan2.Configure_Duty_2 = Fan_SetDuty[1][2];
                device_7ZW0.FanControl.Fan2.Configure_Duty_3 = Fan_SetDuty[1][3];
                device_7ZW0.FanControl.Fan2.Configure_Duty_4 = Fan_SetDuty[1][4];
                device_7ZW0.FanControl.Fan2.Configure_Duty_5 = Fan_SetDuty[1][5];
                device_7ZW0.FanControl.Fan2.Configure_Duty_6 = Fan_SetDuty[1][6];
                device_7ZW0.FanControl.Fan2.Configure_Temp_0 = Fan_SetTemp[1][0];
                device_7ZW0.FanControl.Fan2.Configure_Temp_1 = Fan_SetTemp[1][1];
                device_7ZW0.FanControl.Fan2.Configure_Temp_2 = Fan_SetTemp[1][2];
                device_7ZW0.FanControl.Fan2.Configure_Temp_3 = Fan_SetTemp[1][3];
                device_7ZW0.FanControl.Fan2.Configure_Temp_4 = Fan_SetTemp[1][4];
                device_7ZW0.FanControl.Fan2.Configure_Temp_5 = Fan_SetTemp[1][5];
                device_7ZW0.FanControl.Fan2.Configure_Temp_6 = Fan_SetTemp[1][6];

                device_7ZW0.FanControl.Fan3.Configure_Duty_0 = Fan_SetDuty[2][0];
                device_7ZW0.FanControl.Fan3.Configure_Duty_1 = Fan_SetDuty[2][1];
                device_7ZW0.FanControl.Fan3.Configure_Duty_2 = Fan_SetDuty[2][2];
                device_7ZW0.FanControl.Fan3.Configure_Duty_3 = Fan_SetDuty[2][3];
                device_7ZW0.FanControl.Fan3.Configure_Duty_4 = Fan_SetDuty[2][4];
                device_7ZW0.FanControl.Fan3.Configure_Duty_5 = Fan_SetDuty[2][5];
                device_7ZW0.FanControl.Fan3.Configure_Duty_6 = Fan_SetDuty[2][6];
                device_7ZW0.FanControl.Fan3.Configure_Temp_0 = Fan_SetTemp[2][0];
                device_7ZW0.FanControl.Fan3.Configure_Temp_1 = Fan_SetTemp[2][1];
                device_7ZW0.FanControl.Fan3.Configure_Temp_2 = Fan_SetTemp[2][2];
                device_7ZW0.FanControl.Fan3.Configure_Temp_3 = Fan_SetTemp[2][3];
                device_7ZW0.FanControl.Fan3.Configure_Temp_4 = Fan_SetTemp[2][4];
                device_7ZW0.FanControl.Fan3.Configure_Temp_5 = Fan_SetTemp[2][5];
                device_7ZW0.FanControl.Fan3.Configure_Temp_6 = Fan_SetTemp[2][6];

                // Fan4 takes row 4 and Fan5 takes row 3. Registry key Fan3 therefore sets Fan5 and
                // key Fan4 sets Fan4, and GetFanControl reads them back with the same crossing.
                device_7ZW0.FanControl.Fan4.Configure_Duty_0 = Fan_SetDuty[4][0];
                device_7ZW0.FanControl.Fan4.Configure_Duty_1 = Fan_SetDuty[4][1];
                device_7ZW0.FanControl.Fan4.Configure_Duty_2 = Fan_SetDuty[4][2];
                device_7ZW0.FanControl.Fan4.Configure_Duty_3 = Fan_SetDuty[4][3];
                device_7ZW0.FanControl.Fan4.Configure_Duty_4 = Fan_SetDuty[4][4];
                device_7ZW0.FanControl.Fan4.Configure_Duty_5 = Fan_SetDuty[4][5];
                device_7ZW0.FanControl.Fan4.Configure_Duty_6 = Fan_SetDuty[4][6];
                device_7ZW0.FanControl.Fan4.Configure_Temp_0 = Fan_SetTemp[4][0];
                device_7ZW0.FanControl.Fan4.Configure_Temp_1 = Fan_SetTemp[4][1];
                device_7ZW0.FanControl.Fan4.Configure_Temp_2 = Fan_SetTemp[4][2];
                device_7ZW0.FanControl.Fan4.Configure_Temp_3 = Fan_SetTemp[4][3];
                device_7ZW0.FanControl.Fan4.Configure_Temp_4 = Fan_SetTemp[4][4];
                device_7ZW0.FanControl.Fan4.Configure_Temp_5 = Fan_SetTemp[4][5];
                device_7ZW0.FanControl.Fan4.Configure_Temp_6 = Fan_SetTemp[4][6];

                device_7ZW0.FanControl.Fan5.Configure_Duty_0 = Fan_SetDuty[3][0];
                device_7ZW0.FanControl.Fan5.Configure_Duty_1 = Fan_SetDuty[3][1];
                device_7ZW0.FanControl.Fan5.Configure_Duty_2 = Fan_SetDuty[3][2];
                device_7ZW0.FanControl.Fan5.Configure_Duty_3 = Fan_SetDuty[3][3];
                device_7ZW0.FanControl.Fan5.Configure_Duty_4 = Fan_SetDuty[3][4];
                device_7ZW0.FanControl.Fan5.Configure_Duty_5 = Fan_SetDuty[3][5];
                device_7ZW0.FanControl.Fan5.Configure_Duty_6 = Fan_SetDuty[3][6];
                device_7ZW0.FanControl.Fan5.Configure_Temp_0 = Fan_SetTemp[3][0];
                device_7ZW0.FanControl.Fan5.Configure_Temp_1 = Fan_SetTemp[3][1];
                device_7ZW0.FanControl.Fan5.Configure_Temp_2 = Fan_SetTemp[3][2];
                device_7ZW0.FanControl.Fan5.Configure_Temp_3 = Fan_SetTemp[3][3];
                device_7ZW0.FanControl.Fan5.Configure_Temp_4 = Fan_SetTemp[3][4];
                device_7ZW0.FanControl.Fan5.Configure_Temp_5 = Fan_SetTemp[3][5];
                device_7ZW0.FanControl.Fan5.Configure_Temp_6 = Fan_SetTemp[3][6];
            }
            // Pause handshake: clearing the flag and waiting 300 ms gives a running pass time to
            // finish. The mutex wait below still serializes if it has not.
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > SetFanControl ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // The fan configuration goes first, then the temperature configuration, 50 ms apart.
            // The result is true only if both succeed.
            result &= device_7ZW0.FanControl.Set_FanConfigure();
            Thread.CurrentThread.Join(50);
            result &= device_7ZW0.FanControl.Set_FanTemperatureConfigure();
            Thread.CurrentThread.Join(50);

            // Shifts the CPU temperature by 10 before the OLED update: up when the sum stays at or
            // below 100, otherwise down. So 45 is sent as 55, 90 as 100 and 95 as 85. This call's
            // result is not part of the return value.
            int OledTemp = DataCenter.iCPUTemp;
            if ((OledTemp + 10) > 100)
                OledTemp = OledTemp - 10;
            else
                OledTemp = OledTemp + 10;
            device_7ZW0.Set_OLED_CPUStatus(DataCenter.iCPUFreq, OledTemp);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            // Polling resumes even when the sends failed.
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > SetFanControl (2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Reads the fan and temperature configurations back from the controller, using the same
        /// pause and mutex handshake. Only when both reads succeed are Fan1's mode and all curves
        /// copied into iMode, Fan_SetDuty and Fan_SetTemp. On failure, iMode and the arrays keep
        /// their old contents.
        /// </summary>
        internal bool GetFanControl(ref byte iMode)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > GetFanControl ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // The order mirrors SetFanControl: fan configuration first, then temperature, 50 ms
            // apart.
            result &= device_7ZW0.FanControl.Get_FanConfigure();
            Thread.CurrentThread.Join(50);
            result &= device_7ZW0.FanControl.Get_FanTemperatureConfigure();
            Thread.CurrentThread.Join(50);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > GetFanControl(2) ==" + DataCenter.bIsMonitorRun.ToString());

            if (result)
            {
                // Fan1's mode stands for all fans, matching SetFanControl, which sets one mode on
                // all five.
                iMode = device_7ZW0.FanControl.Fan1.Mode;
                Fan_SetDuty[0][0] = device_7ZW0.FanControl.Fan1.Configure_Duty_0;
                Fan_SetDuty[0][1] = device_7ZW0.FanControl.Fan1.Configure_Duty_1;
                Fan_SetDuty[0][2] = device_7ZW0.FanControl.Fan1.Configure_Duty_2;
                Fan_SetDuty[0][3] = device_7ZW0.FanControl.Fan1.Configure_Duty_3;
                Fan_SetDuty[0][4] = device_7ZW0.FanControl.Fan1.Configure_Duty_4;
                Fan_SetDuty[0][5] = device_7ZW0.FanControl.Fan1.Configure_Duty_5;
                Fan_SetDuty[0][6] = device_7ZW0.FanControl.Fan1.Configure_Duty_6;
                Fan_SetTemp[0][0] = device_7ZW0.FanControl.Fan1.Configure_Temp_0;
                Fan_SetTemp[0][1] = device_7ZW0.FanControl.Fan1.Configure_Temp_1;
                Fan_SetTemp[0][2] = device_7ZW0.FanControl.Fan1.Configure_Temp_2;
                Fan_SetTemp[0][3] = device_7ZW0.FanControl.Fan1.Configure_Temp_3;
                Fan_SetTemp[0][4] = device_7ZW0.FanControl.Fan1.Configure_Temp_4;
                Fan_SetTemp[0][5] = device_7ZW0.FanControl.Fan1.Configure_Temp_5;
                Fan_SetTemp[0][6] = device_7ZW0.FanControl.Fan1.Configure_Temp_6;

                Fan_SetDuty[1][0] = device_7ZW0.FanControl.Fan2.Configure_Duty_0;
                Fan_SetDuty[1][1] = device_7ZW0.FanControl.Fan2.Configure_Duty_1;
                Fan_SetDuty[1][2] = device_7ZW0.FanControl.Fan2.Configure_Duty_2;
                Fan_SetDuty[1][3] = device_7ZW0.FanControl.Fan2.Configure_Duty_3;
                Fan_SetDuty[1][4] = device_7ZW0.FanControl.Fan2.Configure_Duty_4;
                Fan_SetDuty[1][5] = device_7ZW0.FanControl.Fan2.Configure_Duty_5;
                Fan_SetDuty[1][6] = device_7ZW0.FanControl.Fan2.Configure_Duty_6;
                Fan_SetTemp[1][0] = device_7ZW0.FanControl.Fan2.Configure_Temp_0;
                Fan_SetTemp[1][1] = device_7ZW0.FanControl.Fan2.Configure_Temp_1;
                Fan_SetTemp[1][2] = device_7ZW0.FanControl.Fan2.Configure_Temp_2;
                Fan_SetTemp[1][3] = device_7ZW0.FanControl.Fan2.Configure_Temp_3;
                Fan_SetTemp[1][4] = device_7ZW0.FanControl.Fan2.Configure_Temp_4;
                Fan_SetTemp[1][5] = device_7ZW0.FanControl.Fan2.Configure_Temp_5;
                Fan_SetTemp[1][6] = device_7ZW0.FanControl.Fan2.Configure_Temp_6;

                Fan_SetDuty[2][0] = device_7ZW0.FanControl.Fan3.Configure_Duty_0;
                Fan_SetDuty[2][1] = device_7ZW0.FanControl.Fan3.Configure_Duty_1;
                Fan_SetDuty[2][2] = device_7ZW0.FanControl.Fan3.Configure_Duty_2;
                Fan_SetDuty[2][3] = device_7ZW0.FanControl.Fan3.Configure_Duty_3;
                Fan_SetDuty[2][4] = device_7ZW0.FanControl.Fan3.Configure_Duty_4;
                Fan_SetDuty[2][5] = device_7ZW0.FanControl.Fan3.Configure_Duty_5;
                Fan_SetDuty[2][6] = device_7ZW0.FanControl.Fan3.Configure_Duty_6;
                Fan_SetTemp[2][0] = device_7ZW0.FanControl.Fan3.Configure_Temp_0;
                Fan_SetTemp[2][1] = device_7ZW0.FanControl.Fan3.Configure_Temp_1;
                Fan_SetTemp[2][2] = device_7ZW0.FanControl.Fan3.Configure_Temp_2;
                Fan_SetTemp[2][3] = device_7ZW0.FanControl.Fan3.Configure_Temp_3;
                Fan_SetTemp[2][4] = device_7ZW0.FanControl.Fan3.Configure_Temp_4;
                Fan_SetTemp[2][5] = device_7ZW0.FanControl.Fan3.Configure_Temp_5;
                Fan_SetTemp[2][6] = device_7ZW0.FanControl.Fan3.Configure_Temp_6;

                // The reverse of SetFanControl's crossing: Fan4 fills row 4 and Fan5 fills row 3.
                Fan_SetDuty[4][0] = device_7ZW0.FanControl.Fan4.Configure_Duty_0;
                Fan_SetDuty[4][1] = device_7ZW0.FanControl.Fan4.Configure_Duty_1;
                Fan_SetDuty[4][2] = device_7ZW0.FanControl.Fan4.Configure_Duty_2;
                Fan_SetDuty[4][3] = device_7ZW0.FanControl.Fan4.Configure_Duty_3;
                Fan_SetDuty[4][4] = device_7ZW0.FanControl.Fan4.Configure_Duty_4;
                Fan_SetDuty[4][5] = device_7ZW0.FanControl.Fan4.Configure_Duty_5;
                Fan_SetDuty[4][6] = device_7ZW0.FanControl.Fan4.Configure_Duty_6;
                Fan_SetTemp[4][0] = device_7ZW0.FanControl.Fan4.Configure_Temp_0;
                Fan_SetTemp[4][1] = device_7ZW0.FanControl.Fan4.Configure_Temp_1;
                Fan_SetTemp[4][2] = device_7ZW0.FanControl.Fan4.Configure_Temp_2;
                Fan_SetTemp[4][3] = device_7ZW0.FanControl.Fan4.Configure_Temp_3;
                Fan_SetTemp[4][4] = device_7ZW0.FanControl.Fan4.Configure_Temp_4;
                Fan_SetTemp[4][5] = device_7ZW0.FanControl.Fan4.Configure_Temp_5;
                Fan_SetTemp[4][6] = device_7ZW0.FanControl.Fan4.Configure_Temp_6;

                Fan_SetDuty[3][0] = device_7ZW0.FanControl.Fan5.Configure_Duty_0;
                Fan_SetDuty[3][1] = device_7ZW0.FanControl.Fan5.Configure_Duty_1;
                Fan_SetDuty[3][2] = device_7ZW0.FanControl.Fan5.Configure_Duty_2;
                Fan_SetDuty[3][3] = device_7ZW0.FanControl.Fan5.Configure_Duty_3;
                Fan_SetDuty[3][4] = device_7ZW0.FanControl.Fan5.Configure_Duty_4;
                Fan_SetDuty[3][5] = device_7ZW0.FanControl.Fan5.Configure_Duty_5;
                Fan_SetDuty[3][6] = device_7ZW0.FanControl.Fan5.Configure_Duty_6;
                Fan_SetTemp[3][0] = device_7ZW0.FanControl.Fan5.Configure_Temp_0;
                Fan_SetTemp[3][1] = device_7ZW0.FanControl.Fan5.Configure_Temp_1;
                Fan_SetTemp[3][2] = device_7ZW0.FanControl.Fan5.Configure_Temp_2;
                Fan_SetTemp[3][3] = device_7ZW0.FanControl.Fan5.Configure_Temp_3;
                Fan_SetTemp[3][4] = device_7ZW0.FanControl.Fan5.Configure_Temp_4;
                Fan_SetTemp[3][5] = device_7ZW0.FanControl.Fan5.Configure_Temp_5;
                Fan_SetTemp[3][6] = device_7ZW0.FanControl.Fan5.Configure_Temp_6;
            }
            return result;
        }

        /// <summary>
        /// Sets which items the K display's hardware monitor shows, using the same pause and mutex
        /// handshake as the other command methods. Returns the device result.
        /// </summary>
        internal bool ShowHWMonitor(bool[] isShow)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > ShowHWMonitor ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // The array goes through unchanged with true as the second argument, the same form
            // Initialization uses.
            result = device_7ZW0.Set_OLED_ShowHWMonitor(isShow, true);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > ShowHWMonitor(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sends a hardware-monitor layout to the S or X LCD. isShow must have at least 15 entries.
        /// Each shown slot carries the Style value and each hidden slot carries 0.
        /// </summary>
        internal bool ShowSHWMonitor(bool[] isShow, int Style)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > ShowSHWMonitor ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // Example: shown slots 1, 4 and 5 with Style 3 give 0, 3, 0, 0, 3, 3, and the
            // remaining nine slots stay 0.
            byte[] isShow_byte = new byte[15];
            // The update rate is 5 on every call.
            byte UpdateRate = 5;
            for (int idx = 0; idx < 15; idx++)
                isShow_byte[idx] = isShow[idx] ? (byte)Style : (byte)0;
            // With neither flag set, nothing is sent and true is returned. When both run, the X
            // call's result replaces the S result.
            if (Sinit)
                result = device_S360.SwitchMode_HWMonitor(UpdateRate, isShow_byte);
            if (Xinit)
                result = device_X360.SwitchMode_HWMonitor(UpdateRate, isShow_byte);
            DataCenter.Print("SwitchMode_HWMonitor : " + (result ? "true" : "false"));

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > ShowSHWMonitor(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sends a given time to the K display clock under the pause and mutex handshake. The
        /// monitor loop sends DateTime.Now again on its next K pass.
        /// </summary>
        internal bool SetTimer(DateTime time)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > SetTimer ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // Returns the device result directly; no retry is made here.
            result = device_7ZW0.Set_OLED_Clock(time);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > SetTimer(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sets the K display's brightness and direction in one call. Brightness is multiplied by
        /// 10 before the byte cast, so inputs up to 25 fit; 30 would give 300, sent as 44.
        /// </summary>
        internal bool Set_OLED_BrightnessAndDirection(byte Brightness, byte Direction)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_BrightnessAndDirection ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // Direction goes through unchanged as a raw code, as in Initialization's K path.
            result = device_7ZW0.Set_OLED_BrightnessAndDirection((byte)(Brightness * 10), Direction);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_BrightnessAndDirection ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sets the brightness of the S or X LCD, sent as ten times the input as an int and then
        /// saved on the device with SaveSetting. The SaveSetting result is not returned.
        /// </summary>
        internal bool Set_OLED_SBrightness(byte Brightness)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_SBrightness ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            if (Sinit)
            {
                // An input of 10 sends 100. No byte cast is involved on this path.
                result = device_S360.SetBackLight(Brightness * 10);
                device_S360.SaveSetting();
            }
            if (Xinit)
            {
                result = device_X360.SetBackLight(Brightness * 10);
                device_X360.SaveSetting();
            }

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_SBrightness(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sets the direction of the S or X LCD in degrees, the same unit DataCenter.iSDirection
        /// holds. The value is passed through and saved with SaveSetting. DataCenter.iSDirection,
        /// which later uploads read, is not changed here.
        /// </summary>
        internal bool Set_OLED_SDirection(int Direction)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_SDirection ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            if (Sinit)
            {
                // No mapping is applied here; callers pass 0, 90, 180 or 270, not the stored 0–3
                // code.
                result = device_S360.SetLcmDir(Direction);
                device_S360.SaveSetting();
            }
            if (Xinit)
            {
                result = device_X360.SetLcmDir(Direction);
                device_X360.SaveSetting();
            }

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }

            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_SDirection (2) ==" + DataCenter.bIsMonitorRun.ToString());

            return result;
        }

        /// <summary>
        /// Shows a K display profile by type and index, as Initialization does for the GifImg page.
        /// Type 0 takes a built-in index; type 1 with index 0 is the profile Set_OLED_UploadGIF
        /// shows after an upload.
        /// </summary>
        internal bool Set_OLED_ShowGif(byte type, byte index)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowGif ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // Single attempt without retry under the mutex.
            result = device_7ZW0.Set_OLED_ShowProfile(type, index);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }

            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowGif(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Switches the S or X LCD to a built-in image. Initialization passes the already remapped
        /// value, so a stored index 3 arrives here as 5.
        /// </summary>
        internal bool Set_OLED_ShowSDefImg(int index)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowSDefImg ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // With neither flag set, nothing is sent and true is returned.
            if (Sinit)
                result = device_S360.SwitchMode_Image(index);
            if (Xinit)
                result = device_X360.SwitchMode_Image(index);
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowSDefImg(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Shows a K banner by type and index. Initialization uses type 0 for built-in banners 0–3
        /// and type 1 with index 0 otherwise.
        /// </summary>
        internal bool Set_OLED_ShowBanner(byte type, byte index)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowBanner ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // Single attempt; the device result is returned.
            result = device_7ZW0.Set_OLED_ShowBanner(type, index);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowBanner(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sends banner text to the K display exactly as given. Initialization calls the device
        /// directly and appends a space instead.
        /// </summary>
        internal bool Set_OLED_USER_Message(String text)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_USER_Message ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // Single attempt without retry.
            result = device_7ZW0.Set_OLED_USER_Message(text);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_USER_Message(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sets the K display's clock style. Unlike Set_OLED_ShowSClock, the index is passed
        /// unchanged.
        /// </summary>
        internal bool Set_OLED_ShowClock(byte index)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowClock ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // Single attempt; Initialization's K path wraps the same device call in a retry loop.
            result = device_7ZW0.Set_OLED_ShowClock(index);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }

            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowClock(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sets the clock style of the S or X LCD. The second argument to SwitchMode_Clock is 1 on
        /// every call.
        /// </summary>
        internal bool Set_OLED_ShowSClock(byte index)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowSClock ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            // Adjust value for S/X series.
            if (index == 3)
                index = 4;
            else if (index == 4)
                index = 3;

            // After the 3↔4 swap above, a stored ClockType of 4 arrives as 3 and is sent as 4,
            // while 2 arrives as 1 and is sent as 1.
            if (Sinit)
                result = device_S360.SwitchMode_Clock(index, 1);
            if (Xinit)
                result = device_X360.SwitchMode_Clock(index, 1);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }

            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowSClock(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Switches the S or X LCD to the weather page, but first decides whether to restart
        /// smartRGB. It restarts when no LastUpdateTime is stored, when the stored time is at least
        /// 10800 s old, or while FirstInit is still true. Any weather timer is stopped and disposed
        /// here; only Initialization's S path creates a new one afterwards.
        /// </summary>
        internal bool Set_OLED_ShowSWeather()
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowSWeather ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            #region New calculate elapsed time or update data when opened.
            // The last update time comes from the LCD registry key, as text.
            string regLastUpdateTime = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LastUpdateTime");
            DataCenter.Print("Determine last update time.");
            // Stops the refresh timer before deciding, so no tick restarts smartRGB during this
            // check.
            if (_timerWeather != null)
            {
                _timerWeather.Stop();
                _timerWeather.Dispose();
            }
            // Check Set Last Update Time
            if (regLastUpdateTime != null && regLastUpdateTime != string.Empty)
            {
                // LastUpdateTime is parsed under the current culture. If it does not parse, it is
                // treated as very old, so the weather source is restarted.
                DateTime lastUpdateTime;
                // Parsing uses the current culture.
                if (!DateTime.TryParse(regLastUpdateTime, out lastUpdateTime)) lastUpdateTime = DateTime.MinValue;
                DateTime now = DateTime.Now;
                // Example: a stored time 2 hours old gives 7200 s, below the limit, so there is no
                // restart unless FirstInit is true; a time 4 hours old gives 14400 s and restarts.
                long elapsedTicks = now.Ticks - lastUpdateTime.Ticks;
                TimeSpan _elapsedTime = new TimeSpan(elapsedTicks);
                if (_elapsedTime.TotalSeconds >= 10800)      // 3 hours
                {
                    DataCenter.Print("It need to update weather info.");
                    DataCenter.Print("S360 start weather");
                    smartRGB.Close();
                    Thread.Sleep(100);
                    smartRGB.Start();
                }
                else if (FirstInit)
                {
                    // Even with fresh stored data, the first call before the monitor loop's first
                    // S or X pass restarts the source.
                    DataCenter.Print("Init weather data.");
                    smartRGB.Close();
                    Thread.Sleep(100);
                    smartRGB.Start();
                }
                else
                {
                    DataCenter.Print("It doesn't need to update weather info.");
                }
            }
            else
            {
                // A missing or empty value is treated like stale data.
                DataCenter.Print("Not find last update time in reg.");
                DataCenter.Print("S360 start weather");
                smartRGB.Close();
                Thread.Sleep(100);
                smartRGB.Start();
            }
            #endregion
            // The page switch comes after the restart decision and after the 100 ms pause inside
            // any restart.
            if (Sinit)
                result = device_S360.SwitchMode_Weather();
            if (Xinit)
                result = device_X360.SwitchMode_Weather();

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }

            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_ShowSWeather(2) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Timer tick that restarts smartRGB with the same Close, 100 ms pause and Start sequence.
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, and this handler neither
        /// pauses the loop nor takes the mutex.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            DataCenter.Print("Automatically update weather information.");
            smartRGB.Close();
            Thread.Sleep(100);
            smartRGB.Start();
        }

        /// <summary>
        /// Forwards weather values to whichever LCD flag is set, without the pause flag or the
        /// mutex. The device calls' results are discarded.
        /// </summary>
        internal void SetWeatherInfo(float temp, short humidity, int probabilityPrecipitation, short weather)
        {
            if (Sinit) device_S360.SendHostWeather(temp, humidity, probabilityPrecipitation, weather);
            if (Xinit) device_X360.SendHostWeather(temp, humidity, probabilityPrecipitation, weather);
        }

        /// <summary>
        /// Uploads a file to the K display, then shows it as profile type 1, index 0. During the
        /// upload an external LED_Sync registry value is set and then blanked. Returns the
        /// ShowProfile result, which replaces the upload's result.
        /// </summary>
        internal bool Set_OLED_UploadGIF(string filename)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_UploadGIF ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);
            // Set before the mutex wait and blanked after the release, so the value is present for
            // the whole upload. The blanking still runs when the upload throws, because that
            // exception is caught inside.
            C_Registry.SetExternKeyValue("SOFTWARE\\Wow6432Node\\Microsoft\\PELRAVEL\\LED_Sync", "LED_DPISync", "PID_B130", RegistryValueKind.String);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            try
            {
                // The flag is cleared again and a further 500 ms passes after the mutex is taken,
                // before the upload starts.
                DataCenter.bIsMonitorRun = false;
                DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_UploadGIF(2) ==" + DataCenter.bIsMonitorRun.ToString());
                Thread.CurrentThread.Join(500);
                // Uploads into slot 0.
                result = device_7ZW0.Set_OLED_UploadGIF(filename, 0);


                Thread.CurrentThread.Join(200);
                // 200 ms after the upload, type 1 with index 0 selects the uploaded profile.
                result = device_7ZW0.Set_OLED_ShowProfile(1, 0);


                Thread.CurrentThread.Join(50);
                // Polling is re-enabled before the mutex is released; the loop then waits on the
                // mutex until the release below.
                DataCenter.bIsMonitorRun = true;
                DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_UploadGIF(3) ==" + DataCenter.bIsMonitorRun.ToString());
            }
            catch
            { }
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            // Blanks the marker with an empty string rather than deleting the value.
            C_Registry.SetExternKeyValue("SOFTWARE\\Wow6432Node\\Microsoft\\PELRAVEL\\LED_Sync", "LED_DPISync", "", RegistryValueKind.String);

            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_UploadGIF(4) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Uploads an image or video file to the S or X LCD, using DataCenter.iSDirection for
        /// orientation. Type must be exactly Image or Video; any other text sends nothing and
        /// returns true.
        /// </summary>
        internal bool Set_SOLED_UploadGIF(string filename, string Type)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_SOLED_UploadGIF ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            try
            {
                DataCenter.bIsMonitorRun = false;
                DataCenter.Print("Debug >> C_Coreliquid > Set_SOLED_UploadGIF(2) ==" + DataCenter.bIsMonitorRun.ToString());
                // A further 500 ms passes after the mutex is taken, before any mode switch.
                Thread.CurrentThread.Join(500);
                switch (Type)
                {
                    case "Image":
                        if (Sinit)
                        {
                            // Image mode 7 is selected first, then the upload targets 7, with 50
                            // ms between and 200 ms after. Initialization sends user files at
                            // index 7 and above through here.
                            result = device_S360.SwitchMode_Image(7);
                            Thread.CurrentThread.Join(50);
                            result = device_S360.UploadImage(filename, DataCenter.iSDirection, 7);
                            Thread.CurrentThread.Join(200);
                        }
                        if (Xinit)
                        {
                            result = device_X360.SwitchMode_Image(7);
                            Thread.CurrentThread.Join(50);
                            result = device_X360.UploadImage(filename, DataCenter.iSDirection, 7);
                            Thread.CurrentThread.Join(200);
                        }
                        break;
                    case "Video":
                        if (Sinit)
                        {
                            // Video uses the same order with the video calls. GIFs picked in
                            // Initialization also come here, as the GIF itself or its MP4
                            // counterpart.
                            result = device_S360.SwitchMode_Video(7);
                            Thread.CurrentThread.Join(50);
                            result = device_S360.UploadVideo(filename, DataCenter.iSDirection, 7);
                            Thread.CurrentThread.Join(200);
                        }
                        if (Xinit)
                        {
                            result = device_X360.SwitchMode_Video(7);
                            Thread.CurrentThread.Join(50);
                            result = device_X360.UploadVideo(filename, DataCenter.iSDirection, 7);
                            Thread.CurrentThread.Join(200);
                        }
                        break;
                    // Any other Type text skips every device call.
                    default:
                        break;
                }
                DataCenter.bIsMonitorRun = true;
                DataCenter.Print("Debug >> C_Coreliquid > Set_SOLED_UploadGIF(3) ==" + DataCenter.bIsMonitorRun.ToString());
            }
            catch
            { }
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }

            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_SOLED_UploadGIF(4) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Banner counterpart of Set_OLED_UploadGIF for the K display, with the same registry
        /// marker and waits. It uploads to slot 0, then calls ShowBanner with type 1 and index 0.
        /// Returns the upload result; the ShowBanner result is discarded.
        /// </summary>
        internal bool Set_OLED_UploadBanner(string filename)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_UploadBanner ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);
            // Same LED_Sync marker handling as Set_OLED_UploadGIF, blanked after the mutex is
            // released.
            C_Registry.SetExternKeyValue("SOFTWARE\\Wow6432Node\\Microsoft\\PELRAVEL\\LED_Sync", "LED_DPISync", "PID_B130", RegistryValueKind.String);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            try
            {
                DataCenter.bIsMonitorRun = false;
                DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_UploadBanner(2) ==" + DataCenter.bIsMonitorRun.ToString());
                Thread.CurrentThread.Join(500);
                // Uploads into slot 0.
                result = device_7ZW0.Set_OLED_UploadBanner(filename, 0);


                Thread.CurrentThread.Join(200);
                // Shows the uploaded banner 200 ms later, the same type 1, index 0 call
                // Initialization uses for banner indexes outside 0–3.
                device_7ZW0.Set_OLED_ShowBanner(1, 0);


                Thread.CurrentThread.Join(50);
                DataCenter.bIsMonitorRun = true;
                DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_UploadBanner(3) ==" + DataCenter.bIsMonitorRun.ToString());
            }
            catch
            { }
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }
            C_Registry.SetExternKeyValue("SOFTWARE\\Wow6432Node\\Microsoft\\PELRAVEL\\LED_Sync", "LED_DPISync", "", RegistryValueKind.String);

            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_OLED_UploadBanner(4) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }

        /// <summary>
        /// Sets a banner on the S or X LCD. Styles above 6 become 7 and first upload filename as
        /// the background. SwitchMode_Banner then applies style, line count, direction, speed and a
        /// fixed font sample image, with an empty final argument.
        /// </summary>
        internal bool Set_SOLED_UploadBanner(int style, int lines, int speed, string filename)
        {
            bool result = true;
            DataCenter.bIsMonitorRun = false;
            DataCenter.Print("Debug >> C_Coreliquid > Set_SOLED_UploadBanner ==" + DataCenter.bIsMonitorRun.ToString());
            Thread.CurrentThread.Join(300);

            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.WaitForSingleObject(DataCenter.IntPtr_MCU, DataCenter.INFINITE);
                }
            }
            catch
            { }

            try
            {
                DataCenter.bIsMonitorRun = false;
                DataCenter.Print("Debug >> C_Coreliquid > Set_SOLED_UploadBanner(2) ==" + DataCenter.bIsMonitorRun.ToString());
                Thread.CurrentThread.Join(500);
                // Example: style 9 becomes 7 and uploads the background; style 4 skips the upload,
                // and filename is not used.
                if (style > 6)
                {
                    style = 7;
                    if (Sinit)
                    {
                        // The background upload uses the current DataCenter.iSDirection. It is
                        // attempted even when filename is empty.
                        result = device_S360.UploadBannerBackground(filename, DataCenter.iSDirection);
                    }
                    if (Xinit)
                    {
                        result = device_X360.UploadBannerBackground(filename, DataCenter.iSDirection);
                    }
                    Thread.CurrentThread.Join(100);
                }

                // Runs for every style, 100 ms after any background upload. If both flags are set,
                // the X result is returned.
                if (Sinit) result = device_S360.SwitchMode_Banner(style, lines, DataCenter.iSDirection, speed, @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\Sample.png", "");
                if (Xinit) result = device_X360.SwitchMode_Banner(style, lines, DataCenter.iSDirection, speed, @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\Sample.png", "");
                Thread.CurrentThread.Join(100);
                DataCenter.bIsMonitorRun = true;
                DataCenter.Print("Debug >> C_Coreliquid > Set_SOLED_UploadBanner(3) ==" + DataCenter.bIsMonitorRun.ToString());
            }
            catch
            { }
            try
            {
                if (DataCenter.IntPtr_MCU != IntPtr.Zero)
                {
                    Define_Dll.ReleaseMutex(DataCenter.IntPtr_MCU);
                }
            }
            catch
            { }

            // Polling is turned on again even when an exception skipped the reset inside the try.
            DataCenter.bIsMonitorRun = true;
            DataCenter.Print("Debug >> C_Coreliquid > Set_SOLED_UploadBanner(4) ==" + DataCenter.bIsMonitorRun.ToString());
            return result;
        }
    }
}
