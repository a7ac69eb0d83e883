/*
 * Runs one numbered command taken from the first command-line argument and then closes the window,
 * so the window works as a launcher rather than a screen of its own. The constructor parses the
 * mode and sends 201–299 straight to functionIndex. For other modes it waits for the
 * NativeNamedPipeClient server that most registry writes go through, applies a single-instance
 * gate built on a named mutex, and then dispatches. functionIndex switches display refresh rates,
 * saves and restores Obnenex3 profiles, shows notice windows, drives an external color tool, sets
 * gamma and restarts the notification service. Several commands call others in a fixed order and
 * share the static Obnenex3_Setting across those nested calls.
 */
using OmApSvcBroker.CS;
using Microsoft.Win32;
using ZalroVia;
using UC_Dynamic;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management; 
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Application = System.Windows.Forms.Application;
using NamedPipeClientLib;
using GameCenter;
using System.ServiceProcess;
using Screen = System.Windows.Forms.Screen;
using System.Drawing;
using System.Windows.Forms;

namespace ZalroVia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns the same message number to every process that registers the same string, so
        /// cases 31 and 41 and the receiving window agree on the id without sharing a constant.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)] 
        public static extern uint RegisterWindowMessage(string lpString);

        /// <summary>
        /// Called with a null window title, so the match is by window class alone; the result is
        /// IntPtr.Zero when no window of that class exists, which cases 31 and 41 check before
        /// sending.
        /// </summary>
        [DllImport("user32.dll", SetLastError = false)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        
        /// <summary>
        /// SendMessage does not return until the target window has processed the message, so the
        /// caller waits for the other process to handle it; every caller here ignores the int
        /// result.
        /// </summary>
        [DllImport("user32.dll", SetLastError = false)]
        static extern int SendMessage(IntPtr hwnd, uint wMsg, int wParam , IntPtr lParam);

        #region 螢幕刷新率

        /// <summary>
        /// Replaced by a new DisplayMonitor in each of cases 1–4 and 321–324, so no enumerated
        /// modes or frequencies carry over between commands; cases 2, 3, 322 and 323 call change on
        /// the fresh object without enumerating modes first.
        /// </summary>
        private DisplayMonitor DM;

        #endregion

        #region Variable

        /// <summary>
        /// Static and created lazily: the first of cases 11, 12, 13 and 15–18 that finds it null
        /// builds it. Later commands in the same process reuse that object, including nested calls
        /// such as 11 running 13, and do so even after closeObnenex, rechecking InitObnenex each
        /// time. Case 11 does nothing with an instance that already exists except close it.
        /// </summary>
        private static Obnenex3 Obnenex3_Setting;

        #endregion

        #region function

        /// <summary>
        /// Answers whether another process started from the same executable file name already
        /// exists. Every read constructs a new named mutex and overwrites the static field, so the
        /// constructor evaluates it only once.
        /// </summary>
        internal static bool IsAlreadyRunning
        {
            get
            {
                // The mutex name is the entry assembly's file name with ".exe" removed, e.g.
                // "ZalroVia.exe" gives "ZalroVia"; Replace is case-sensitive, so "Tool.EXE" is
                // used unchanged. Without a "Global\" prefix the name lives in the current
                // session's namespace, so instances in other sessions are not detected.
                string strLoc = new FileInfo(Assembly.GetEntryAssembly().Location).Name.Replace(".exe", "");
                
                // initiallyOwned is true: when the name is new this thread becomes owner and
                // isNewInstance is true; when another process already created it, isNewInstance is
                // false and ownership is not granted.
                mutex = new Mutex(true, strLoc, out var isNewInstance);
                if (isNewInstance)
                {
                    // Ownership is released at once, but the handle stays referenced by the static
                    // field and keeps the named mutex in existence for this process's lifetime, so
                    // later launches get isNewInstance false. ReleaseMutex runs only in the owning
                    // case because releasing a mutex the thread does not own throws.
                    mutex.ReleaseMutex();
                }
                // Inverted so that true means the name already existed, e.g. a second launch while
                // the first is still open reads true here.
                return !isNewInstance;
            }
        }
        /// <summary>
        /// Holds the last handle created by IsAlreadyRunning; it must stay reachable, since once
        /// every handle to the named mutex is closed the name disappears and a new launch would
        /// count as the first.
        /// </summary>
        private static Mutex mutex;
        /// <summary>
        /// Does all of the program's work from the constructor: parse the mode, take the 201–299
        /// fast path, wait for the pipe server, apply the single-instance gate, dispatch the
        /// command, and close the window on every path.
        /// </summary>
        public MainWindow()
        {
            // Index 0 is the executable path, so the command is always read from index 1 and any
            // further arguments are ignored.
            string[] arr = Environment.GetCommandLineArgs();
            int Operation_Mode = 0;
            try
            {
                // With no argument, arr[1] throws IndexOutOfRangeException and the empty catch
                // leaves Operation_Mode at 0; a non-numeric argument such as "abc" also ends at 0
                // because TryParse writes 0 on failure.
                int.TryParse(arr[1], out Operation_Mode);
            }
            catch { }


            // Modes 201–299 run before the pipe connection and before the single-instance check,
            // so they work while another instance is active or the pipe server is down. The raw
            // string is passed on, not the parsed number: "0211" passes this range test as 211 but
            // matches no case label in functionIndex.
            if (Operation_Mode > 200 && Operation_Mode < 300)
            {
                functionIndex(arr[1]);
                Close();
                return;
            }

            //開啟服務, 如果服務沒起來, 10秒(1秒一次)後,直接關閉程式
            bool isConnected = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            int trytime = 0;
            // Ten connection attempts in all: one before the loop, then one after each of the
            // first nine one-second waits. After the tenth failure, one more wait brings trytime
            // to 10 and the window closes without running any command.
            while (!isConnected)
            {
                trytime += 1;
                // SpinUntil with a predicate that always returns false returns only when the
                // timeout expires, so this is a fixed 1000 ms blocking pause on the constructing
                // thread.
                SpinWait.SpinUntil(() => { return false; }, 1000);
                if (trytime == 10)
                {
                    // Nothing has been written yet, since every write depends on the pipe server
                    // that never answered.
                    Close();
                    return;
                }
                isConnected = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            }

            // The gate for a second instance: modes 1–25 and modes above 300 still run, except
            // 312; modes 98 and 99 run; 0, 26–200 and 300 close. Examples: a second launch with
            // "2" switches the rate, and one with "81" closes at once.
            if (IsAlreadyRunning)
            {
                if ((Operation_Mode > 0 && Operation_Mode < 26) || Operation_Mode > 300)
                {
                    // 312 is the only mode above 300 that a second instance refuses; when no other
                    // instance holds the mutex it runs normally.
                    if (Operation_Mode == 312)
                    {
                        Close();
                        return;
                    }
                }
                else if (Operation_Mode != 98 && Operation_Mode != 99)
                {
                    Close();
                    return;
                }
            }
            else if (arr.Length == 1)
            {
                Close();
                return;
            }
            try
            {
                // The special modes compare raw text, so "099" passes the gate above as 99 but is
                // not treated as 99 here and reaches functionIndex unchanged. For "99" the order
                // is refresh-rate setup (1), Obnenex detection with profile restore (11), then the
                // color tool version check (33).
                if (arr[1] == "99")
                {
                    functionIndex("1");
                    functionIndex("11");
                    functionIndex("33");
                }
                else if (arr[1] == "98")
                {
                    // Mode 98 marks refresh-rate switching unsupported and skips case 1's mode
                    // enumeration entirely, then runs the same Obnenex and version checks as 99.
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(0, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", @"DisplayMonitorSupport", "0");
                    functionIndex("11");
                    functionIndex("33");
                }
                else
                {
                    functionIndex(arr[1]);
                }               
           }
            catch { }
       

            // Reached after every dispatched command, including when a command threw, because
            // those exceptions are swallowed.
            Close();
        }

        /// <summary>
        /// Returns true only when the BaseBoardProduct BIOS value contains "15PL" and a DISPLAY or
        /// MONITOR driver reports a hardware ID whose part after the first backslash equals
        /// "TMA2045". Cases 1 and 4 use a true result to store the maximum rate as both limits. The
        /// BIOS read sits outside the try, so its exception reaches functionIndex's catch and that
        /// case stops before writing anything.
        /// </summary>
        private bool Get_Ini_Panel()
        {
           
            // This throws if the BIOS key or its value is missing. The key is opened read-only, so
            // no write access to HKLM is needed for the read.
            if (!(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS", false).GetValue("BaseBoardProduct")).ToString().Contains("15PL"))
            {
                return false;//非紅龍
            }

            // Collects the normalized hardware IDs of every display-class and monitor-class driver
            // found; a WMI failure leaves it empty and the method returns false.
            List<string> ReadyHardwareID = new List<string>();
            try
            {
                string deviceData = "";
                // Win32_PnPSignedDriver lists every signed driver on the machine, so the loop
                // filters by DeviceClass; the comparison is exact and case-sensitive against the
                // upper-case class names.
                var SelectQuery = "SELECT * FROM Win32_PnPSignedDriver";
                ManagementObjectSearcher result = new ManagementObjectSearcher("root\\CIMV2", SelectQuery);
                foreach (var item in result.Get())
                {
                    string key = (string)item.GetPropertyValue("DeviceClass");
                    if (key == "DISPLAY"|| key=="MONITOR")
                    {
                        // ToUpper removes case differences on the device side. A null HardWareID
                        // makes ToString throw, which ends the whole scan in the catch below; only
                        // the IDs gathered so far are then checked.
                        string HardWareID = item.GetPropertyValue("HardWareID").ToString().ToUpper();
                        // Keeps only the text after the first backslash: "MONITOR\ABC1234" becomes
                        // "ABC1234". With no backslash IndexOf returns -1 and Substring(0) keeps
                        // the whole ID.
                        int start = HardWareID.IndexOf(@"\");
                        HardWareID = HardWareID.Substring(start + 1);
                        deviceData = HardWareID + ";" +deviceData;
                        // An ID that ends right after its first backslash leaves an empty string,
                        // which is not added.
                        if (HardWareID.Length > 0)
                        {
                            ReadyHardwareID.Add(HardWareID);
                        }
                    }

                }
                result.Dispose();
            }
            catch { }
            // List.Contains uses exact string equality, so an ID with extra characters, such as
            // "TMA20450", does not match.
            if (ReadyHardwareID.Contains("TMA2045"))
                return true;
            else
                return false;

        }

        /// <summary>
        /// Runs one command selected by the exact text of its index, and several cases call
        /// functionIndex again for sub-steps. A case ending in break falls through to the ChagneGC
        /// "0" write after the switch, and an unknown index does too. A case ending in return skips
        /// that write, and so does any exception caught by the outer catch. Each nested call makes
        /// its own write, so case 5 produces three.
        /// </summary>
        private void functionIndex(string index)
        {
            try
            {
                /*
                    判斷是建立的什麼功能
                 * 1: 啟動服務程式
                    2: Power增加刷新率
                    3: Power降低刷新率
                    4: 刷新率的判斷更新
                    5: 執行喚醒 (增加刷新率)
                    6: 執行喚醒 (降低刷新率)
                    7: 降低刷新率後電池提示
                    11: 啟動Obnenex USB AD
                    12: 預設Daw
                    13: 啟動Obnenex黑色
                    14: 註冊API
                    15: 音效黑
                    16: 音效綠
                    17: 音效橘
                    18: 音效紅

                    21: 喚醒5s情境音效
                    22: 喚醒10s情境音效
                    23: 靜音啟動
                    24: Wifi啟動
                    25: 電池啟動
                    31: 關閉True Color
                    32: 啟動True Color
                    41: 關閉ColorPro
                    42: 啟動ColorPro

                    51: 關閉情境特效


                    61:螢幕座標解析度
                    71:啟動遊戲模式
                    72:關閉遊戲模式
                    81:開啟AI模式
                    82:開啟分析模式
                    83:開啟業務模式
                    84:開啟偵測模式
                    85:開啟最佳模式

                    91:開啟Toast
                    92:關閉Toast

                    100:啟動開啟藍芽

                    301:GC進入
                    302:GC預設顏色
                    303:GC離開

                 */
                switch (index)
                {
                    #region 啟動服務程式

                    // Example: if enumeration yields a maximum of 144 and a minimum of 60 on an
                    // ordinary panel, this writes DisplayMonitorSupport "1", MaxDisplayFrequency
                    // "144" and MinDisplayFrequency "60". With PowerSaver "1", on battery and at a
                    // current rate of 144, the rate then changes to 60.
                    case "1":
                        DM = new DisplayMonitor();
                        DM.EnumerateSupportedModes();
                        // Support needs more than one enumerated mode and different extremes; one
                        // mode, or several sharing a single rate, writes DisplayMonitorSupport "0"
                        // and stores no frequencies.
                        if (DM.FrequencyCount > 1)
                        {
                            if (DM.MaxDisplayFrequency != DM.MinDisplayFrequency)
                            {
                                // The panel check runs only once switching looks possible, so
                                // single-rate systems skip the WMI scan in Get_Ini_Panel.
                                if (Get_Ini_Panel()) //紅龍解析度
                                {
                                    // Setting the object's minimum to its maximum makes the
                                    // power-source step below choose the same rate on AC and on
                                    // battery for this panel.
                                    DM.MinDisplayFrequency = DM.MaxDisplayFrequency;
                                    /// 此機型設定刷新率固定在144 所以暫時先不開啟此功能
                                    #region 此機型設定刷新率固定在144 所以暫時先不開啟此功能

                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"DisplayMonitorSupport", "0");
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MaxDisplayFrequency", DM.MaxDisplayFrequency.ToString());
                                    Debug.WriteLine("Set Frequency " + DM.MaxDisplayFrequency.ToString());
                                    // Both stored limits equal the maximum, so cases 2 and 3 later
                                    // apply the same rate.
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MinDisplayFrequency", DM.MaxDisplayFrequency.ToString());

                                    #endregion
                                }
                                else
                                {
                                    // Ordinary panel: switching is marked supported and both
                                    // limits are stored for cases 2 and 3 to apply later.
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"DisplayMonitorSupport", "1");
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MaxDisplayFrequency", DM.MaxDisplayFrequency.ToString());
                                    Debug.WriteLine("Set Frequency " + DM.MaxDisplayFrequency.ToString());
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MinDisplayFrequency", DM.MinDisplayFrequency.ToString());
                                }

                                //都啟動後, 判斷一下目前電與刷新率應該是多少
                                bool chk = false;
                                // PowerSaver is read only after the limits are written; when it is
                                // missing chk stays false and the current rate is left alone, and
                                // any value other than "1" does the same.
                                string StrAutoFrequency =
                                    NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"PowerSaver",
                                        out chk);
                                if (chk)
                                {
                                    if (StrAutoFrequency == "1")
                                    {
                                        // Online means AC power, which selects the maximum;
                                        // Offline and Unknown both select the minimum.
                                        if (SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
                                        {
                                            // The rate is changed only when it differs from the
                                            // target, so a repeated start on the same power source
                                            // does not reapply it.
                                            if (DM.CurrnetDisplayFrequency != DM.MaxDisplayFrequency)
                                            {
                                                DM.change(DM.MaxDisplayFrequency);
                                            }
                                        }
                                        else
                                        {
                                            if (DM.CurrnetDisplayFrequency != DM.MinDisplayFrequency)
                                            {
                                                DM.change(DM.MinDisplayFrequency);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                    @"DisplayMonitorSupport", "0");
                            }
                           
                        }
                        else
                        {
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                0,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                @"DisplayMonitorSupport", "0");
                        }

                        break;
                    #endregion

                    #region Power增加刷新率

                    // Applies the stored maximum without enumerating modes. A missing value leaves
                    // the rate unchanged. A non-numeric one makes int.Parse throw into the outer
                    // catch, which also skips the final ChagneGC write.
                    case "2":
                        DM = new DisplayMonitor();
                        bool chk2 = false;
                        string StrAutoFrequency2 =
                                    NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MaxDisplayFrequency",
                                        out chk2);
                        if (chk2)
                        {
                            DM.change(int.Parse(StrAutoFrequency2));
                        }
                        break;
                    #endregion

                    #region Power降低刷新率

                    // Mirror of case 2 for MinDisplayFrequency; on a pinned panel this stored
                    // value is the maximum too, because case 1 or 4 wrote it there.
                    case "3":
                        DM = new DisplayMonitor();
                        bool chk3 = false;
                        string StrAutoFrequency3 =
                                    NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MinDisplayFrequency",
                                        out chk3);
                        if (chk3)
                        {
                            DM.change(int.Parse(StrAutoFrequency3));
                        }
                        break;
                    #endregion

                    #region 刷新率的判斷更新
                    // Refreshes the stored limits the same way as case 1 but never changes the
                    // current rate. On a pinned panel it writes the maximum into
                    // MinDisplayFrequency directly instead of first altering the DisplayMonitor
                    // object.
                    case "4":
                        DM = new DisplayMonitor();
                        DM.EnumerateSupportedModes();
                        if (DM.FrequencyCount > 1)
                        {
                            if (DM.MaxDisplayFrequency != DM.MinDisplayFrequency)
                            {
                                if (Get_Ini_Panel()) //紅龍解析度
                                {
                                    /// 此機型設定刷新率固定在144 所以暫時先不開啟此功能
                                    #region 此機型設定刷新率固定在144 所以暫時先不開啟此功能

                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"DisplayMonitorSupport", "0");
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MaxDisplayFrequency", DM.MaxDisplayFrequency.ToString());
                                    Debug.WriteLine("Set Frequency " + DM.MaxDisplayFrequency.ToString());
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MinDisplayFrequency", DM.MaxDisplayFrequency.ToString());

                                    #endregion
                                }
                                else
                                {
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"DisplayMonitorSupport", "1");
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MaxDisplayFrequency", DM.MaxDisplayFrequency.ToString());
                                    Debug.WriteLine("Set Frequency " + DM.MaxDisplayFrequency.ToString());
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"MinDisplayFrequency", DM.MinDisplayFrequency.ToString());
                                }
                            }
                            else
                            {
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                    @"DisplayMonitorSupport", "0");
                            }
                        }
                        else
                        {
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                0,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                @"DisplayMonitorSupport", "0");
                        }

                        break;
                    #endregion

                    #region 執行喚醒

                    // Raise the rate (2), wait three seconds, then show case 24's notice. Each
                    // nested call ends with its own ChagneGC write, and this case adds one more.
                    case "5":
                        functionIndex("2");
                        SpinWait.SpinUntil(() => { return false; }, 3000);
                        functionIndex("24");
                        break;
                    #endregion

                    #region 執行喚醒

                    // Lower the rate (3), pause 1.5 seconds, then run case 23, which shows its
                    // notice with the power text and may restore the saved Obnenex profile through
                    // case 13.
                    case "6":
                        functionIndex("3");
                        SpinWait.SpinUntil(() => { return false; }, 1500);
                        functionIndex("23");
                        break;
                    #endregion

                    #region 循環音效

                    // Same lowering and 1.5-second pause as case 6, followed by case 25's notice,
                    // which has no power text and never changes the Obnenex profile.
                    case "7":
                        functionIndex("3");
                        SpinWait.SpinUntil(() => { return false; }, 1500);
                        functionIndex("25");
                        break;
                    #endregion

                    #region 啟動Obnenex USB AD

                    // Probes the Obnenex3 device once per process: ObnenexSupport is written only
                    // when the field is null. With a working device it first runs case 13 to
                    // restore any saved profile and then writes "1"; a failed init writes "0".
                    case "11":
                        try
                        {
                            if (Obnenex3_Setting == null)
                            {
                                Obnenex3_Setting = new Obnenex3();
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    // Case 13 finds the field already set and reuses this
                                    // instance; it closes the device itself, and the close after
                                    // this try then runs again on the same object.
                                    functionIndex("13");
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"ObnenexSupport", "1");
                                }
                                else
                                {
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"ObnenexSupport", "0");
                                }
                            }
                        }
                        catch
                        {
                            // Any exception from building or initializing Obnenex3, or from the
                            // support write, reports the device as unsupported.
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                0,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                @"ObnenexSupport", "0");
                        }

                        try
                        {
                            // Every Obnenex command ends by closing the device, while the object
                            // stays in the field for the next command. Exceptions here are
                            // ignored, including the one raised when the field is still null
                            // because construction threw.
                            Obnenex3_Setting.closeObnenex();
                        }
                        catch
                        {
                        }

                        break;
                    #endregion

                    #region 預設Daw
                    // Save-then-set pattern shared with cases 15–18: the current profile index
                    // goes to ObnenexIndex before SetProfile(4), so case 13 can undo it. Example:
                    // with profile 2 active, ObnenexIndex becomes "2" and profile 4 is set, and a
                    // later 13 sets 2 back. Running 12 twice before 13 stores 4 the second time,
                    // and 13 then restores 4.
                    case "12":
                        try
                        {
                            if (Obnenex3_Setting == null)
                            {
                                Obnenex3_Setting = new Obnenex3();
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                            0,
                                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                            @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(4);
                                }
                            }
                            else
                            {
                                // Same steps as the branch above, run on the instance left by an
                                // earlier command in this process.
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                           0,
                                           @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                           @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(4);
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            Obnenex3_Setting.closeObnenex();
                        }
                        catch
                        { }
                        break;
                    #endregion

                    #region 啟動Obnenex黑色
                    // Restores the profile saved by cases 12 and 15–18, then writes "999" so the
                    // saved value is consumed: a second 13 finds "999" and leaves the profile
                    // alone. The restore is skipped when ObnenexIndex is missing, blank or "999",
                    // but the marker is still written whenever InitObnenex is true. Example:
                    // ObnenexIndex "2" gives SetProfile(2), then "999".
                    case "13":
                        try
                        {
                            if (Obnenex3_Setting == null)
                            {
                                Obnenex3_Setting = new Obnenex3();
                            } 
                            if(Obnenex3_Setting.InitObnenex)
                            {
                                    bool indexExists = false;
                                    string savedIndex =
                                            NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                                0,
                                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                                @"ObnenexIndex", out indexExists);
                                    if (indexExists)
                                    {
                                        try
                                        {
                                        if (savedIndex != "999" && !string.IsNullOrWhiteSpace(savedIndex))
                                        {
                                            // A non-numeric saved value throws here into the inner
                                            // catch, so the marker below is still written.
                                            Obnenex3_Setting.SetProfile(int.Parse(savedIndex));
                                        }

                                        }
                                        catch { }
                                    }
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"ObnenexIndex", "999");

                            }
                        }
                        catch { }

                        try
                        {
                            Obnenex3_Setting.closeObnenex();
                        }
                        catch
                        { }
                        break;
                    #endregion

                    #region 註冊Obnenex API
                    // Registers ObnenexAPI.dll from the program's folder by feeding commands to a
                    // hidden cmd.exe; UseShellExecute must be false for the standard streams to be
                    // redirected.
                    case "14":

                        string path = Application.StartupPath;
                        using (Process process = new Process())
                        {
                            process.StartInfo.FileName = "cmd.exe";
                            process.StartInfo.CreateNoWindow = true;
                            process.StartInfo.UseShellExecute = false;
                            process.StartInfo.RedirectStandardOutput = true;
                            process.StartInfo.RedirectStandardInput = true;
                            process.Start();
                            // The path is quoted so folders with spaces work, e.g. a startup path
                            // of C:\Apps\Tool gives regsvr32 /s "C:\Apps\Tool\ObnenexAPI.dll"; /s
                            // suppresses regsvr32's message boxes.
                            string DllPath = @"regsvr32 /s " + "\"" + path + "\\ObnenexAPI.dll" + "\"";
                            process.StandardInput.WriteLine(DllPath);
                            // Without the exit line cmd.exe keeps waiting for input and
                            // WaitForExit would not return.
                            process.StandardInput.WriteLine("exit");
                            process.WaitForExit();
                            process.StandardInput.Close();
                            process.StandardOutput.Close();
                        }

                        break;
                    #endregion

                    #region 音效黑

                    // Same save-then-set steps as case 12, selecting profile 0.
                    case "15":
                        try
                        {
                            if (Obnenex3_Setting == null)
                            {
                                Obnenex3_Setting = new Obnenex3();
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                            0,
                                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                            @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(0);
                                }
                            }
                            else
                            {
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                           0,
                                           @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                           @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(0);
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            Obnenex3_Setting.closeObnenex();
                        }
                        catch
                        { }
                        break;
                    #endregion

                    #region 音效綠

                    // Same save-then-set steps as case 12, selecting profile 1.
                    case "16":
                        try
                        {
                            if (Obnenex3_Setting == null)
                            {
                                Obnenex3_Setting = new Obnenex3();
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                            0,
                                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                            @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(1);
                                }
                            }
                            else
                            {
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                           0,
                                           @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                           @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(1);
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            Obnenex3_Setting.closeObnenex();
                        }
                        catch
                        { }
                        break;
                    #endregion

                    #region 音效橘

                    // Same save-then-set steps as case 12, selecting profile 2.
                    case "17":
                        try
                        {
                            if (Obnenex3_Setting == null)
                            {
                                Obnenex3_Setting = new Obnenex3();
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                            0,
                                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                            @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(2);
                                }
                            }
                            else
                            {
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                           0,
                                           @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                           @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(2);
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            Obnenex3_Setting.closeObnenex();
                        }
                        catch
                        { }
                        break;
                    #endregion

                    #region 音效紅

                    // Same save-then-set steps as case 12, selecting profile 3.
                    case "18":
                        try
                        {
                            if (Obnenex3_Setting == null)
                            {
                                Obnenex3_Setting = new Obnenex3();
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                            0,
                                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                            @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(3);
                                }
                            }
                            else
                            {
                                if (Obnenex3_Setting.InitObnenex)
                                {
                                    int tmpInt = Obnenex3_Setting.CurrentPorfileIndex;
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                           0,
                                           @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                           @"ObnenexIndex", tmpInt.ToString());
                                    Obnenex3_Setting.SetProfile(3);
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            Obnenex3_Setting.closeObnenex();
                        }
                        catch
                        { }
                        break;
                    #endregion
                    #region 5s音效

                    // Shows story 0 of OSD_Window when the notice settings allow it, then may
                    // switch the Obnenex profile. For the AI Engine Version value only its
                    // existence matters; the text read is discarded.
                    case "21":
                        bool getDisplaySmartAuoCallBack = false;
                        string getDisplaySmartAuoCallBackvalue =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"SmartAuoOSD",
                               out getDisplaySmartAuoCallBack);
                        bool getAIModuleNotNeedOSD = false;
                        NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                               0,
                               @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine",
                               @"Version",
                           out getAIModuleNotNeedOSD);
                        // With the AI Engine value present, only SmartAuoOSD "2" shows the notice.
                        // Both of these paths break here, so the Obnenex follow-up below runs only
                        // when that value is absent.
                        if (getAIModuleNotNeedOSD)
                        {
                            if (getDisplaySmartAuoCallBackvalue != "2")
                                break;
                            OSD_Window Wd = new OSD_Window();

                            Wd.StartStory(0, true);
                            Wd.Show();
                            break;
                        }
                        else
                        {
                            // Without the AI Engine value the notice shows for SmartAuoOSD "1" or
                            // a missing value; "2" or any other value shows nothing, yet the
                            // follow-up still runs. Example: SmartAuoOSD missing, ObnenexSupport
                            // "1" and ObnenexSet "1" give the notice and then case 12.
                            if (getDisplaySmartAuoCallBackvalue == "1" || !getDisplaySmartAuoCallBack)
                            {
                                OSD_Window Wd = new OSD_Window();

                                Wd.StartStory(0, true);
                                Wd.Show();
                            }
                        }

                        // The string and flag are reused, so from here on they describe
                        // ObnenexSupport and then ObnenexSet rather than SmartAuoOSD.
                        getDisplaySmartAuoCallBackvalue =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"ObnenexSupport",
                               out getDisplaySmartAuoCallBack);
                        // After the notice, the audio profile changes only when both
                        // ObnenexSupport and ObnenexSet are "1". Case 21 applies 12; cases 22 and
                        // 23 apply 13.
                        if (getDisplaySmartAuoCallBack && getDisplaySmartAuoCallBackvalue == "1")
                        {
                            getDisplaySmartAuoCallBackvalue =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"ObnenexSet",
                               out getDisplaySmartAuoCallBack);
                            if (getDisplaySmartAuoCallBackvalue == "1")
                            {
                                // Case 12 records the active profile in ObnenexIndex before
                                // switching, so a later 13 can restore it.
                                functionIndex("12");
                            }
                        }
                        break;
                    #endregion

                    #region 10s音效

                    // Same gating as case 21 with story 1; the follow-up restores the saved
                    // profile through case 13 instead of switching it.
                    case "22":
                        bool getDisplaySmartAuoCallBack1 = false;
                        string getDisplaySmartAuoCallBackvalue1 =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"SmartAuoOSD",
                               out getDisplaySmartAuoCallBack1);

                        bool getAIModuleNotNeedOSD1 = false;
                        NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                               0,
                               @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine",
                               @"Version",
                           out getAIModuleNotNeedOSD1);
                        if (getAIModuleNotNeedOSD1)
                        {
                            if (getDisplaySmartAuoCallBackvalue1 != "2")
                                break;

                            OSD_Window Wd = new OSD_Window();
                            Wd.StartStory(1, true);
                            Wd.Show();
                            break;
                        }
                        else
                        {
                            if (getDisplaySmartAuoCallBackvalue1 == "1" || !getDisplaySmartAuoCallBack1)
                            {
                                OSD_Window Wd = new OSD_Window();
                                Wd.StartStory(1, true);
                                Wd.Show();
                            }
                        }
                        getDisplaySmartAuoCallBackvalue1 =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"ObnenexSupport",
                               out getDisplaySmartAuoCallBack1);
                        if (getDisplaySmartAuoCallBack1 && getDisplaySmartAuoCallBackvalue1 == "1")
                        {
                            getDisplaySmartAuoCallBackvalue1 =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"ObnenexSet",
                               out getDisplaySmartAuoCallBack1);
                            if (getDisplaySmartAuoCallBackvalue1 == "1")
                            {
                                functionIndex("13");
                            }
                        }
                        break;
                    #endregion

                    #region 靜音啟動

                    // Same gating as case 22 with story 2; changeText_PowerValue runs after
                    // StartStory and before Show in both branches.
                    case "23":
                        bool getDisplaySmartAuoCallBack2 = false;
                        string getDisplaySmartAuoCallBackvalue2 =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"SmartAuoOSD",
                               out getDisplaySmartAuoCallBack2);
                        bool getAIModuleNotNeedOSD2 = false;
                        NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                               0,
                               @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine",
                               @"Version",
                           out getAIModuleNotNeedOSD2);
                        if (getAIModuleNotNeedOSD2)
                        {
                            if (getDisplaySmartAuoCallBackvalue2 != "2")
                                break;
                            OSD_Window Wd = new OSD_Window();
                            Wd.StartStory(2, true);
                            Wd.changeText_PowerValue();
                            Wd.Show();
                            break;
                        }
                        else
                        {
                            if (getDisplaySmartAuoCallBackvalue2 == "1" || !getDisplaySmartAuoCallBack2)
                            {
                                OSD_Window Wd = new OSD_Window();
                                Wd.StartStory(2, true);
                                Wd.changeText_PowerValue();
                                Wd.Show();
                            }
                        }
                        getDisplaySmartAuoCallBackvalue2 =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"ObnenexSupport",
                               out getDisplaySmartAuoCallBack2);
                        if (getDisplaySmartAuoCallBack2 && getDisplaySmartAuoCallBackvalue2 == "1")
                        {
                            getDisplaySmartAuoCallBackvalue2 =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"ObnenexSet",
                               out getDisplaySmartAuoCallBack2);
                            if (getDisplaySmartAuoCallBackvalue2 == "1")
                            {
                                functionIndex("13");
                            }
                        }

                        break;

                    #endregion

                    #region Wifi啟動
                    // Story 3 with the same gating, but changeText_PowerValue runs only in the AI
                    // Engine branch, and there is no Obnenex follow-up, so the profile never
                    // changes here.
                    case "24":
                        bool getDisplaySmartAuoCallBack3 = false;
                        string getDisplaySmartAuoCallBackvalue3 =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"SmartAuoOSD",
                               out getDisplaySmartAuoCallBack3);
                        bool getAIModuleNotNeedOSD3 = false;
                        NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                               0,
                               @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine",
                               @"Version",
                           out getAIModuleNotNeedOSD3);
                        if (getAIModuleNotNeedOSD3)
                        {
                            if (getDisplaySmartAuoCallBackvalue3 != "2")
                                break;

                            OSD_Window Wd = new OSD_Window();
                            Wd.StartStory(3, true);
                            Wd.changeText_PowerValue();

                            Wd.Show();
                        }
                        else
                        {
                            if (getDisplaySmartAuoCallBackvalue3 == "1" || !getDisplaySmartAuoCallBack3)
                            {
                                OSD_Window Wd = new OSD_Window();
                                Wd.StartStory(3, true);
                                Wd.Show();
                            }
                        }

                        break;

                    #endregion

                    #region 電池
                    // Story 4 with the same gating, with no power text and no Obnenex follow-up.
                    case "25":
                        bool getDisplaySmartAuoCallBack4 = false;
                        string getDisplaySmartAuoCallBackvalue4 =
                             NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                   0,
                                   @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                   @"SmartAuoOSD",
                               out getDisplaySmartAuoCallBack4);
                        bool getAIModuleNotNeedOSD4 = false;
                        NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                               0,
                               @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine",
                               @"Version",
                           out getAIModuleNotNeedOSD4);
                        if (getAIModuleNotNeedOSD4)
                        {
                            if (getDisplaySmartAuoCallBackvalue4 != "2")
                                break;
                            OSD_Window Wd = new OSD_Window();
                            Wd.StartStory(4, true);
                            Wd.Show();
                        }
                        else
                        {
                            if (getDisplaySmartAuoCallBackvalue4 == "1" || !getDisplaySmartAuoCallBack4)
                            {
                                OSD_Window Wd = new OSD_Window();
                                Wd.StartStory(4, true);
                                Wd.Show();
                            }
                        }

                        break;
                    #endregion

                    #region 關閉True Color十字
                    // Sends the message registered as "PdiToggleCrosshair" to the first window of
                    // the tool's class. The message is registered even when no window is found,
                    // and then nothing is sent.
                    case "31":
                        IntPtr hWind1 = FindWindow("PELRAVELTrueColorClass", null);
                        uint msg1 = (uint)RegisterWindowMessage("PdiToggleCrosshair");
                        if (hWind1 != IntPtr.Zero)
                        {
                            SendMessage(hWind1, msg1, 0, IntPtr.Zero);
                        }
                        break;
                    #endregion
                    #region 開啟True Color十字
                    // Starts the tool's executable from a fixed install path with "-crosshair". A
                    // missing file or failed start is swallowed inside the case, so the ChagneGC
                    // write still happens.
                    case "32":
                        try
                        {
                            System.Diagnostics.Process.Start(new ProcessStartInfo(@"C:\Program Files\Portrait Displays\PELRAVEL True Color\PelravelTrueColor.exe", "-crosshair"));
                        }
                        catch{ }
                        break;
                    #endregion

                    #region 判斷安裝時是否有安裝TrueColor --- 啟動
                    // Sets TrueColorSupport from the major version recorded under the tool's HKLM
                    // key: 3 or higher writes "1". Anything else, including a missing value or
                    // key, writes "2" and resets CrosshairRun to "0".
                    case "33":
                        try
                        {
                            // Registry.GetValue returns null when the key itself is missing, so
                            // ToString throws and the catch writes the unsupported values. A
                            // missing value under an existing key returns the "" default, which
                            // splits into one empty part.
                            string[] ver = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Portrait Displays\PELRAVEL True Color", "Version", "")
                                .ToString()
                                .Split('.');
                            if(ver!=null)
                            {
                                int mainver = 0;
                                // Only the part before the first dot counts: "3.0.12" gives 3 and
                                // writes "1", and "2.5" gives 2 and writes "2". An empty or
                                // non-numeric first part fails TryParse and also writes "2".
                                if(int.TryParse(ver[0],out mainver))
                                {
                                    if(mainver>=3)
                                    {
                                        NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                          0,
                                          @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                          @"TrueColorSupport", "1");
                                    }
                                    else
                                    {
                                        NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                         0,
                                         @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                         @"TrueColorSupport", "2");
                                        NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                            0,
                                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                            @"CrosshairRun", "0");
                                    }
                                    
                                }
                                else
                                {
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                         0,
                                         @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                         @"TrueColorSupport", "2");
                                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                        @"CrosshairRun", "0");
                                }
                            }
                            else
                            {
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                         0,
                                         @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                         @"TrueColorSupport", "2");
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                    @"CrosshairRun", "0");
                            }
                        }
                        catch
                        {
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                             0,
                                             @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                             @"TrueColorSupport", "2");
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                0,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                                @"CrosshairRun", "0");
                        }
                        break;
                    #endregion

                    #region True Color ON/OFF切換
                    // Chooses by the per-user enable flag: nonzero sends the message to the
                    // running tool (31), while zero or an unreadable value starts it (32). The
                    // nested case and this one each write ChagneGC.
                    case "34":                       
                        if(checkTrueColorValue())
                        {
                            functionIndex("31");
                        }
                        else
                        {
                            functionIndex("32");
                        }       
                        break;
                    #endregion
                    #region 關閉ColorPro十字
                    // Same message path as case 31.
                    case "41":
                        IntPtr hWind2 = FindWindow("PELRAVELTrueColorClass", null);
                        uint msg2 = (uint)RegisterWindowMessage("PdiToggleCrosshair");
                        if (hWind2 != IntPtr.Zero)
                        {
                            SendMessage(hWind2, msg2, 0, IntPtr.Zero);
                        }
                        break;
                    #endregion

                    #region 開啟ColorPro十字
                    // Same launch as case 32.
                    case "42":
                        try
                        {
                            System.Diagnostics.Process.Start(new ProcessStartInfo(@"C:\Program Files\Portrait Displays\PELRAVEL True Color\PelravelTrueColor.exe", "-crosshair"));
                        }
                        catch { }
                        break;
                    #endregion
                    #region 開啟相機
                    // Opens the camera app through its URI scheme; a start failure is swallowed.
                    case "43":
                        try
                        {
                            Process process = new Process();
                            process.StartInfo.FileName = "microsoft.windows.camera:";
                            process.Start();
                        }
                        catch (Exception) { }
                        break;
                    #endregion


                    #region 恢復預設情境模式和關閉遊戲模式

                    // Switches to profile 4 after saving the current one (12), then shows story 0
                    // (21). Case 21's own follow-up can call 12 again when ObnenexSupport and
                    // ObnenexSet are both "1".
                    case "51":
                        functionIndex("12");
                        functionIndex("21");
                        break;
                    #endregion

                    #region 無光模式情境模式和關閉遊戲模式

                    // Restores the saved profile (13), then shows story 1 (22). If 22's follow-up
                    // runs 13 again, that second run finds the "999" marker and changes nothing.
                    case "52":
                        functionIndex("13");
                        functionIndex("22");
                        break;
                    #endregion

                    #region 螢幕座標解析度

                    // Writes the primary screen size to a separate GeneralSetting key and returns,
                    // so no ChagneGC write follows.
                    case "61":
                        System.Drawing.Rectangle screenBounds2 = Screen.PrimaryScreen.Bounds;
                        double wsss2 = (double)screenBounds2.Width;

                        System.Drawing.Rectangle screenBounds1= Screen.PrimaryScreen.Bounds;
                        double hsss1 = (double)screenBounds1.Height;

                        // SystemParameters reports device-independent units of 1/96 inch, so
                        // srcWidth and srcHeight can differ from screenWidth and screenHeight; at
                        // 150% scaling a 1920-pixel-wide screen reports 1280 here.
                        double weightPixels1 = System.Windows.SystemParameters.PrimaryScreenWidth;
                        double heightPixels1 = System.Windows.SystemParameters.PrimaryScreenHeight;

                        // The interpolated strings format the doubles with the current culture;
                        // whole numbers such as 1920 print without a decimal part.
                        NativeNamedPipeClient.WriteRegistry(
                                 0,
                                 @"SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\Component\Base Module\GeneralSetting",
                                 @"screenWidth", $"{wsss2}");
                        NativeNamedPipeClient.WriteRegistry(
                               0,
                               @"SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\Component\Base Module\GeneralSetting",
                               @"screenHeight",$"{hsss1}");
                        NativeNamedPipeClient.WriteRegistry(
                              0,
                              @"SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\Component\Base Module\GeneralSetting",
                              @"srcWidth", $"{weightPixels1}");
                        NativeNamedPipeClient.WriteRegistry(
                             0,
                             @"SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\Component\Base Module\GeneralSetting",
                             @"srcHeight", $"{heightPixels1}");
                        return;
                    #endregion
                    #region 開啟遊戲模式

                    // Constructs a WhisperMode and passes true straight to its event handler; case
                    // 72 passes false.
                    case "71":
                        WhisperMode WM = new WhisperMode();
                        WM.WatcherUserScenarioMode_EventArrived(true);
                        break;
                    #endregion

                    #region 關閉遊戲模式

                    case "72":
                        WhisperMode WM1 = new WhisperMode();
                        WM1.WatcherUserScenarioMode_EventArrived(false);
                        break;
                    #endregion

                    #region 開啟AI模式

                    // Cases 81–85 show AI_Window with runMode 1 to 5 in order.
                    case "81":
                        AI_Window w = new AI_Window();
                        w.runMode(1);
                        w.Show();
                        break;
                    #endregion

                    #region 開啟分析模式

                    case "82":
                        AI_Window w1 = new AI_Window();
                        w1.runMode(2);
                        w1.Show();
                        break;
                    #endregion
                    #region 開啟業務模式

                    case "83":
                        AI_Window w2 = new AI_Window();
                        w2.runMode(3);
                        w2.Show();
                        break;
                    #endregion

                    #region 開啟偵測模式

                    case "84":
                        AI_Window w3 = new AI_Window();
                        w3.runMode(4);
                        w3.Show();
                        break;
                    #endregion
                    #region 開啟最佳模式

                    case "85":
                        AI_Window w4 = new AI_Window();
                        w4.runMode(5);
                        w4.Show();
                        break;
                    #endregion
                    #region 開啟Toast
                    case "91":
                        // Opens the per-user notification key for writing and sets ToastEnabled to
                        // DWORD 1. If the key is missing, OpenSubKey gives null, SetValue throws,
                        // and the outer catch ends the case without restarting anything.
                        RegistryKey registryUser = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\PushNotifications", true);
                        registryUser.SetValue("ToastEnabled", 1, RegistryValueKind.DWord);
                        registryUser.Close();
                        // The service list is captured before the restart and is used only if the
                        // first restart fails.
                        ServiceController[] services = ServiceController.GetServices();
                        ProcessStartInfo startInfo1 = new ProcessStartInfo();
                        startInfo1.FileName = "C:\\Windows\\System32\\WindowsPowerShell\\v1.0\\powershell.exe";
                        startInfo1.Arguments = "Restart-Service WpnUserService";
                        startInfo1.WindowStyle = ProcessWindowStyle.Hidden;
                        // Restarts WpnUserService through a hidden PowerShell and waits for it to
                        // finish; an exit code of 0 ends the case.
                        Process process1 = Process.Start(startInfo1);
                        process1.WaitForExit(); // 等待程序執行完成
                        if (process1.ExitCode == 0)
                        {
                            Console.WriteLine("Service restarted successfully.");
                        }
                        else
                        {
                            Console.WriteLine("Exit code: {0}", process1.ExitCode);
                            // Fallback: per-user instances of this service carry a suffix after
                            // the base name, so Contains matches them as well as the base. Each
                            // match is restarted in turn until one exits with 0, and the status
                            // printed for each service is the one captured before any restart.
                            foreach (ServiceController service in services)
                            {
                                if (service.ServiceName.Contains("WpnUserService"))
                                {
                                    startInfo1.Arguments = "Restart-Service " + service.ServiceName;
                                    Process innerprocess1 = Process.Start(startInfo1);
                                    innerprocess1.WaitForExit(); // 等待程序執行完成
                                    if (innerprocess1.ExitCode == 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Console.WriteLine("Exit code: {0}", innerprocess1.ExitCode);
                                    }
                                }
                                Console.WriteLine("{0} - {1}", service.ServiceName, service.Status);
                            }
                        }
                        break;
                        #endregion
                    #region 關閉Toast
                    // Same steps as case 91, with ToastEnabled set to 0.
                    case "92":
                        RegistryKey registryUser1 = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\PushNotifications", true);
                        registryUser1.SetValue("ToastEnabled", 0, RegistryValueKind.DWord);
                        registryUser1.Close();
                        ServiceController[] services1 = ServiceController.GetServices();
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.FileName = "C:\\Windows\\System32\\WindowsPowerShell\\v1.0\\powershell.exe";
                        startInfo.Arguments = "Restart-Service WpnUserService";
                        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Process process2 = Process.Start(startInfo);
                        process2.WaitForExit(); // 等待程序執行完成
                        if (process2.ExitCode == 0)
                        {
                            Console.WriteLine("Service restarted successfully.");
                        }
                        else
                        {
                            Console.WriteLine("Exit code: {0}", process2.ExitCode);
                            foreach (ServiceController service in services1)
                            {
                                if (service.ServiceName.Contains("WpnUserService"))
                                {
                                    startInfo.Arguments = "Restart-Service " + service.ServiceName;
                                    Process innerprocess2 = Process.Start(startInfo);
                                    innerprocess2.WaitForExit(); // 等待程序執行完成
                                    if (innerprocess2.ExitCode == 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Console.WriteLine("Exit code: {0}", innerprocess2.ExitCode);
                                    }
                                }
                                Console.WriteLine("{0} - {1}", service.ServiceName, service.Status);
                            }
                        }
                        break;
                    #endregion
                    #region 開啟藍芽
                    // Opens the Bluetooth page of Windows Settings through its ms-settings URI.
                    case "100":
                        Process process3 = new Process();
                        process3.StartInfo.FileName = "ms-settings:bluetooth";
                        process3.Start();
                        break;
                    #endregion

                    #region 開啟AI模式 游戲模式 音效模式 提醒模式

                    // AI_WindowM modes map as 111 to 1, 112 to 2, 113 to 4 and 114 to 5; no case
                    // here passes 3.
                    case "111":
                        AI_WindowM wm0 = new AI_WindowM();
                        wm0.runMode(1);
                        wm0.Show();
                        break;
                    case "112":
                        AI_WindowM wm1 = new AI_WindowM();
                        wm1.runMode(2);
                        wm1.Show();
                        break;
                    case "113":
                        AI_WindowM wm2 = new AI_WindowM();
                        wm2.runMode(4);
                        wm2.Show();
                        break;
                    case "114":
                        AI_WindowM wm3 = new AI_WindowM();
                        wm3.runMode(5);
                        wm3.Show();
                        break;
                    #endregion

                    #region 開啟AI 游戲模式 音效模式 提醒模式 (Lite)

                    // Lite notices read SmartAuoOSD through getGeneralReg from a different key
                    // than cases 21–25 use, and show only when it is 2. A missing or non-numeric
                    // value defaults to 2, so "" shows the window while "1" does not. These modes
                    // arrive straight from the constructor, before the pipe connection.
                    case "211":
                        int iLitePromptNotification = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification))
                        {
                            iLitePromptNotification = 2;
                        }
                        if (2 != iLitePromptNotification)
                            break;

                        AI_WindowLite wc0 = new AI_WindowLite();
                        wc0.runMode(1);
                        wc0.Show();
                        break;
                    case "212":
                        int iLitePromptNotification2 = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification2))
                        {
                            iLitePromptNotification2 = 2;
                        }
                        if (2 != iLitePromptNotification2)
                            break;

                        AI_WindowLite wc1 = new AI_WindowLite();
                        wc1.runMode(2);
                        wc1.Show();
                        break;
                    case "213":
                        int iLitePromptNotification3 = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification3))
                        {
                            iLitePromptNotification3 = 2;
                        }
                        if (2 != iLitePromptNotification3)
                            break;

                        AI_WindowLite wc2 = new AI_WindowLite();
                        wc2.runMode(3);
                        wc2.Show();
                        break;
                    case "214":
                        int iLitePromptNotification4 = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification4))
                        {
                            iLitePromptNotification4 = 2;
                        }
                        if (2 != iLitePromptNotification4)
                            break;

                        AI_WindowLite wc3 = new AI_WindowLite();
                        wc3.runMode(4);
                        wc3.Show();
                        break;

                    case "215":
                        int iLitePromptNotification5 = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification5))
                        {
                            iLitePromptNotification5 = 2;
                        }
                        if (2 != iLitePromptNotification5)
                            break;

                        AI_WindowLite wc4 = new AI_WindowLite();
                        wc4.runMode(5);
                        wc4.Show();
                        break;
                    #endregion

                    #region lite版 靜音 Wifi 電池

                    // Same gate as 211; cases 223–226 start OSD_WindowLite stories 2 to 5, and all
                    // but 225 call changeText_PowerValue before Show.
                    case "223":
                        int iLitePromptNotification6 = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification6))
                        {
                            iLitePromptNotification6 = 2;
                        }
                        if (2 != iLitePromptNotification6)
                            break;
                        OSD_WindowLite t1 = new OSD_WindowLite();
                        t1.StartStory(2, true);
                        t1.changeText_PowerValue();
                        t1.Show();
                        break;
                    case "224":
                        int iLitePromptNotification7 = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification7))
                        {
                            iLitePromptNotification7 = 2;
                        }
                        if (2 != iLitePromptNotification7)
                            break;
                        OSD_WindowLite t2 = new OSD_WindowLite();
                        t2.StartStory(3, true);
                        t2.changeText_PowerValue();
                        t2.Show();
                        break;
                    case "225":
                        int iLitePromptNotification8 = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification8))
                        {
                            iLitePromptNotification8 = 2;
                        }
                        if (2 != iLitePromptNotification8)
                            break;
                        OSD_WindowLite t3 = new OSD_WindowLite();
                        t3.StartStory(4, true);
                        t3.Show();
                        break;

                    case "226":
                        int iLitePromptNotification9 = 0;
                        if (!int.TryParse(getGeneralReg("SmartAuoOSD"), out iLitePromptNotification9))
                        {
                            iLitePromptNotification9 = 2;
                        }
                        if (2 != iLitePromptNotification9)
                            break;
                        OSD_WindowLite t4 = new OSD_WindowLite();
                        t4.StartStory(5, true);
                        t4.changeText_PowerValue();
                        t4.Show();
                        break;
                    #endregion

                    #region GC

                    // Saves the current gamma string from GetGamma_V2 as TrueColorRGB, then
                    // applies a fixed gamma when AntiBlue is 1. Case 303 reads TrueColorRGB back,
                    // so 301 must run first for 303 to restore a saved value.
                    case "301":
                        string tmpvalue = GameCenter.CDisplaySettings.GetGamma_V2();

                        string subRegKey = @"SOFTWARE\WOW6432Node\PELRAVEL\Control Center\Component\Base Module\GeneralSetting";
                        string valueName = "TrueColorRGB";
                        // CreateSubKey opens the key for writing and creates it if absent. This
                        // write goes straight to HKLM instead of through the pipe server, so it
                        // depends on the process's own write access.
                        RegistryKey subRegKeyObj = Registry.LocalMachine.CreateSubKey(subRegKey);

                        if (subRegKeyObj != null)
                        {
                            subRegKeyObj.SetValue(valueName, tmpvalue, RegistryValueKind.String);
                            subRegKeyObj.Close();
                        }

                        // AntiBlue comes from the key getTALLEVIK_GeneralReg reads. Missing or
                        // non-numeric text defaults to 1, so only an explicit other number such as
                        // "0" skips the gamma change.
                        int tmpintvalue = 1;
                        if (!int.TryParse(getTALLEVIK_GeneralReg("AntiBlue"), out tmpintvalue))
                        {
                            tmpintvalue = 1;
                        }
                        if (tmpintvalue == 1)
                        {
                            // Thread.Sleep blocks for one second before SetGammaIni applies the
                            // three values that case 302 also uses.
                            System.Threading.Thread.Sleep(1000); 
                            GameCenter.CDisplaySettings.SetGammaIni(164, 153, 85); 
                        }

                        return;
                    case "302":
                        // Applies the same values through SetGamma with no pause and without
                        // saving the current gamma first.
                        GameCenter.CDisplaySettings.SetGamma(164, 153, 85);
                        return;
                    // Like 301 and 302, this case returns instead of breaking, so no ChagneGC
                    // write follows.
                    case "303":
                        string defaultValue = "";
                        try
                        {
                            // The doubled backslash in the path matches the form used in
                            // getTALLEVIK_GeneralReg. If no value was saved, the default gamma
                            // call receives an empty string.
                            defaultValue = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\Control Center\\Component\Base Module\GeneralSetting", "TrueColorRGB", "").ToString();
                        }
                        catch { }
                        GameCenter.CDisplaySettings.SetGamma_Default(defaultValue);
                        return;
                    #endregion

                    #region True Color && ColorPro
                    // 311 runs the helper with -c and 312 with -r, each waiting until the helper
                    // exits; the constructor refuses 312 when another instance is running.
                    case "311":
                        RunCmdWithCdCommand();
                        return;
                    case "312":
                        RunCmdWithCdCommand_r();
                        return;
                    #endregion

                    #region 唯一模式螢幕比
                    // Same logic as case 1 against the key getGeneralReg reads, but without the
                    // panel check. It ends by writing ChagneGC "0" to that key and returning,
                    // instead of the usual write.
                    case "321":
                        DM = new DisplayMonitor();
                        DM.EnumerateSupportedModes();
                        if (DM.FrequencyCount > 1)
                        {
                            if (DM.MaxDisplayFrequency != DM.MinDisplayFrequency)
                            {
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                        @"DisplayMonitorSupport", "1");
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                    @"MaxDisplayFrequency", DM.MaxDisplayFrequency.ToString());
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                    @"MinDisplayFrequency", DM.MinDisplayFrequency.ToString());

                                //都啟動後, 判斷一下目前電與刷新率應該是多少
                                bool chk = false;
                                string StrAutoFrequency =
                                    NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                        @"PowerSaver",
                                        out chk);
                                if (chk)
                                {
                                    if (StrAutoFrequency == "1")
                                    {
                                        if (SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
                                        {
                                            if (DM.CurrnetDisplayFrequency != DM.MaxDisplayFrequency)
                                            {
                                                DM.change(DM.MaxDisplayFrequency);
                                            }
                                        }
                                        else
                                        {
                                            if (DM.CurrnetDisplayFrequency != DM.MinDisplayFrequency)
                                            {
                                                DM.change(DM.MinDisplayFrequency);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                    @"DisplayMonitorSupport", "0");
                            }

                        }
                        else
                        {
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                0,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                @"DisplayMonitorSupport", "0");
                        }

                        NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                       0,
                                       @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                       @"ChagneGC", "0");
                        return;
                    // Applies that key's stored maximum like case 2; a non-numeric value throws
                    // into the outer catch, which skips this case's ChagneGC write.
                    case "322":
                        {
                            DM = new DisplayMonitor();
                            bool chk22 = false;
                            string StrAutoFrequency22 =
                                        NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                            0,
                                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                            @"MaxDisplayFrequency",
                                            out chk22);
                            if (chk22)
                            {
                                DM.change(int.Parse(StrAutoFrequency22));
                            }
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                       0,
                                       @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                       @"ChagneGC", "0");
                            return;
                        }
                    // Minimum counterpart of case 322, with the same parse rule.
                    case "323":
                        {
                            DM = new DisplayMonitor();
                            bool chk33 = false;
                            string StrAutoFrequency33 =
                                        NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(
                                            0,
                                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                            @"MinDisplayFrequency",
                                            out chk33);
                            if (chk33)
                            {
                                DM.change(int.Parse(StrAutoFrequency33));
                            }
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                     0,
                                     @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                     @"ChagneGC", "0");
                            return;
                        }
                    // Like case 4 on the second key: it stores the limits without a panel check
                    // and without changing the current rate.
                    case "324":
                        DM = new DisplayMonitor();
                        DM.EnumerateSupportedModes();
                        if (DM.FrequencyCount > 1)
                        {
                            if (DM.MaxDisplayFrequency != DM.MinDisplayFrequency)
                            {
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                        0,
                                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                        @"DisplayMonitorSupport", "1");
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                    @"MaxDisplayFrequency", DM.MaxDisplayFrequency.ToString());
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                    @"MinDisplayFrequency", DM.MinDisplayFrequency.ToString());
                            }
                            else
                            {
                                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                    0,
                                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                    @"DisplayMonitorSupport", "0");
                            }

                        }
                        else
                        {
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                0,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                @"DisplayMonitorSupport", "0");
                        }

                        NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                                       0,
                                       @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting",
                                       @"ChagneGC", "0");
                        return;
                    #endregion

                    #region 設定ture color LED
                    // Starts the helper with -r from its subfolder and returns without waiting,
                    // unlike case 312, which waits.
                    case "401":
                        string curPath1 = Application.StartupPath + "\\PELRAVEL_True_Color";
                        string cmdapp1 = "TCPLus.exe";
                        string cmdargs1 = "TCPLus.exe -r";
                        SetTrueColor_R(curPath1, cmdapp1, cmdargs1);
                        return;
                    // Applies the mode stored in TrueColorMode, then rereads it. If the value
                    // changed meanwhile, it waits one second and runs 402 again with the new
                    // value, repeating until two reads agree. Example: "2" is applied, the reread
                    // gives "3", so "3" is applied a second later. An empty value is passed as "-s
                    // " with no mode.
                    case "402":
                        // 呼叫方法执行 "TCPLus.exe -s"（使用相对路径）
                        string curmode = getGeneralReg("TrueColorMode");
                        string curPath2 = Application.StartupPath + "\\PELRAVEL_True_Color";
                        string cmdapp2 = "TCPLus.exe";
                        string cmdargs2 = "TCPLus.exe " + "-s " + curmode;
                        SetTrueColor_R(curPath2, cmdapp2, cmdargs2);

                        string curmode2 = getGeneralReg("TrueColorMode");
                        // SetTrueColor_R does not wait for the helper, so this reread happens
                        // right after the start, not after the helper finishes.
                        if (curmode != curmode2)
                        {
                            SpinWait.SpinUntil(() => { return false; }, 1000);
                            functionIndex("402");
                        }
                        return;
                        #endregion
                }
                // Written to the main GeneralSetting key; the cases on the other keys write their
                // own copy before returning.
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(
                          0,
                          @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                          @"ChagneGC", "0");
            }
            catch { }
        }

        /// <summary>
        /// 於指定目錄以相對路徑執行程式
        /// </summary>
        private void SetTrueColor_R(string directoryPath, string exeName, string argument)
        {
            try
            {
                // 直接啟動程式並傳遞參數
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(directoryPath, exeName),
                    Arguments = argument,
                    WorkingDirectory = directoryPath,
                    UseShellExecute = false,
                    RedirectStandardOutput = false,
                    RedirectStandardError = false,
                    CreateNoWindow = true // 不需要创建窗口
                };

                // The Process object is discarded, so neither the exit nor the exit code is
                // observed, and a start failure such as a missing file is swallowed. With
                // UseShellExecute false the file name must be the executable itself, built from
                // folder and name; WorkingDirectory makes relative paths used by the started
                // process resolve against that folder.
                Process.Start(startInfo);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Runs the helper with -c from a subfolder of the startup path and blocks until it exits.
        /// </summary>
        private void RunCmdWithCdCommand()
        {
            // 指定目录、应用程序和参数
            string directoryPath = Application.StartupPath + "\\PELRAVEL__True_Color";
            string cmdapp = "TCPLus.exe";
            string cmdargs = "TCPLus.exe -c";
            RunCmdWithCdCommand(directoryPath, cmdapp, cmdargs);
        }

        /// <summary>
        /// Same as the method above, with -r.
        /// </summary>
        private void RunCmdWithCdCommand_r()
        {
            // 指定目录、应用程序和参数
            string directoryPath = Application.StartupPath + "\\PELRAVEL__True_Color";
            string cmdapp = "TCPLus.exe";
            string cmdargs = "TCPLus.exe -r";
            RunCmdWithCdCommand(directoryPath, cmdapp, cmdargs);
        }




        /// <summary>
        /// 於指定目錄以相對路徑執行程式並等待結束
        /// </summary>
        public static void RunCmdWithCdCommand(string directoryPath, string exeName, string argument)
        {
            // Redirection requires UseShellExecute false. Both streams are read to the end and
            // discarded before WaitForExit, so the call returns only after the helper has closed
            // its output and exited. Any exception, such as a missing executable, is swallowed and
            // the caller cannot tell.
            try
            {
                // 直接啟動程式並傳遞參數
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(directoryPath, exeName),
                    Arguments = argument,
                    WorkingDirectory = directoryPath,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true // 不需要创建窗口
                };

                using (Process process = Process.Start(startInfo))
                {
                    process.StandardOutput.ReadToEnd();
                    process.StandardError.ReadToEnd();
                    process.WaitForExit();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Returns "" for a missing key (GetValue gives null and ToString throws into the catch), a
        /// missing value (the "" default) or a read error. Any value type is converted with
        /// ToString, so a DWORD 2 reads as "2", which the Lite cases then parse.
        /// </summary>
        public static string getGeneralReg(string Key)
        {
            string defaultValue = "";
            try
            {
                defaultValue = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center S\Component\Base Module\GeneralSetting", Key, "").ToString();
            }
            catch { }
            return defaultValue;
        }

        /// <summary>
        /// Same as getGeneralReg against the key that cases 301 and 303 also use; 301 reads
        /// AntiBlue through it.
        /// </summary>
        public static string getTALLEVIK_GeneralReg(string Key)
        {
            string defaultValue = "";
            try
            {
                defaultValue = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\Control Center\\Component\Base Module\GeneralSetting", Key, "").ToString();
            }
            catch { }
            return defaultValue;
        }

        /// <summary>
        /// True only when crosshair_enableCrosshair under the current user parses as a nonzero
        /// integer. A missing value uses the "0" default and gives false. A missing key makes
        /// GetValue return null, and that, like non-numeric text, throws into the catch and gives
        /// false. Example: 1 gives true, 0 gives false.
        /// </summary>
        private bool checkTrueColorValue()
        {
            try
            {
                int defaultValue = int.Parse(Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Portrait Displays\PELRAVEL True Color", "crosshair_enableCrosshair", "0").ToString(), CultureInfo.InvariantCulture);
                if (defaultValue == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs case 13, restoring any saved Obnenex profile, followed by the usual ChagneGC write.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            functionIndex("13");
        }

    }

}
