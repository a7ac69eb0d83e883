/*
 * Plugin that runs a scenario engine for the host: it answers the host's byte commands and turns
 * registry switches into work for other components. MainEntry runs first. It seeds default
 * switches once, records whether the keyboard backlight is supported, and blocks until the
 * named-pipe service connects. It then starts a one-shot timer and two WMI registry watchers. A
 * change to Engine restarts the timer, which starts or kills the engine process. A change to
 * AIMode runs the scenario handler, which sends mode commands through DataCenter.Transfer_ToAPI,
 * writes values that other components read, and queues LightTimer for the keyboard backlight.
 * State is shared through DataCenter and the static fields here, so the host must hand over the
 * callback and platform info before any scenario event arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Text;
using CS_CommonAPI;
using System.Windows;
using Microsoft.Win32;
using System.IO.Pipes;
using System.Reflection;
using System.Timers;
using NamedPipeClientLib;
using NB_Support;
using System.Management;
using IXTERIO;

namespace API_AI_Engine
{
    public class PluginClass : IPlugin_SDK
    {
        /// <summary>
        /// Transfer_Command's last branch compares input against this value, but that branch
        /// answers "1" whatever the comparison gives.
        /// </summary>
        static readonly byte[] CMD_Change_AI_Setting = new byte[] { 0x02, 0x00, 0x02, 0x00, 0x00, 0x08, 0x17, 0x01 };

        /// <summary>
        /// Set by the AIMode handler when a component's registry Version value is non-blank.
        /// existsMysticLight chooses between the LED style path and the keyboard backlight path,
        /// and existsNoise gates the Meeting-mode sound writes.
        /// </summary>
        static bool existsMysticLight = false;
        static bool existsUserScenario = false;
        static bool existsTrueColor = false;
        static bool existsObnenex = false;
        static bool existsNoise = false;
        /// <summary>
        /// One-shot 1 s timer (AutoReset false): it fires once per Start, so the Engine watcher
        /// restarts it to run Check_Start_AI_Engine again.
        /// </summary>
        public static System.Timers.Timer AI_Timer = null;
        /// <summary>
        /// One-shot 3 s timer that the scenario handler restarts. If several modes arrive within 3
        /// s, only the last LighntControl value reaches the backlight.
        /// </summary>
        public static System.Timers.Timer LightTimer = null;
        /// <summary>
        /// Cache written only by the SupportedBackLight getter. The scenario handler reads this
        /// field directly, so it holds the result from MainEntry's call, or false if that call's
        /// WMI invoke failed.
        /// </summary>
        public bool supportedBackLight;
        /// <summary>
        /// Picks the byte LightTimer_Elapsed writes: true gives 0x83 (Gaming, Work, Meeting) and
        /// false gives 0x80 (Entertainment).
        /// </summary>
        static bool LighntControl = false;
        /// <summary>
        /// Does nothing for any session change: the unlock case returns and the other cases have no
        /// statements.
        /// </summary>
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            if (WTSSESSION == WTSSESSION_CHANGE.WTS_SESSION_UNLOCK)
            {
                return;
            }
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Blocks its thread forever. For each client it waits for a connection, prints one line
        /// read from the pipe, then disconnects and waits again. The one StreamReader is kept
        /// across connections on the same server stream.
        /// </summary>
        static void ServerThread(object data)

        {
            NamedPipeServerStream pipeServer = new NamedPipeServerStream("A", PipeDirection.InOut);

            StreamReader sr = new StreamReader(pipeServer);

            while (true)

            {
                pipeServer.WaitForConnection();

                Console.WriteLine(sr.ReadLine());

                pipeServer.Disconnect();
            }
        }

        /// <summary>
        /// Runs in a fixed order. Seed defaults, create the WMI/ACPI library, evaluate
        /// SupportedBackLight (which uses that library), wait for the pipe, reset status values,
        /// then start timers and watchers. It does not return until the pipe connects.
        /// </summary>
        public int MainEntry()
        {
            // Seeding runs only while Engine reads as -1. Once the block writes Engine as 0 or 1,
            // later starts keep the user's switches.
            if (C_Registry.GetKeyIntValue(@"Component\AI Engine", "Engine") == -1)
            {
                // Engine copies this value. For example, Intelligent 1 gives Engine 1, and any
                // other reading, -1 included, gives 0.
                int UserScenario_Intelligent = C_Registry.GetKeyIntValue(@"Component\Base Module\\User Scenario\", "Intelligent");
                switch (UserScenario_Intelligent)
                {
                    case 1:
                        C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", "1", RegistryValueKind.DWord);
                        break;
                    default:
                        C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", "0", RegistryValueKind.DWord);
                        break;
                }

                C_Registry.SetKeyValue(@"Component\AI Engine", "Performance", "1", RegistryValueKind.DWord);

                // Lighting defaults to 1 only when this LED simulation text contains one of the
                // ten listed device IDs. Otherwise it is 0, which leaves every scenario's lighting
                // branch off.
                string tmpVirtualData = C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "SSimulationData");

                if (tmpVirtualData.Contains("VID_1462&PID_1565") ||
                    tmpVirtualData.Contains("VID_1462&PID_1601") ||
                    tmpVirtualData.Contains("VID_0DB0&PID_1602") ||
                    tmpVirtualData.Contains("VID_1462&PID_1603") ||
                    tmpVirtualData.Contains("VID_0DB0&PID_1604") ||
                    tmpVirtualData.Contains("VID_0DB0&PID_1605") ||
                    tmpVirtualData.Contains("VID_0DB0&PID_1606") ||
                    tmpVirtualData.Contains("VID_0DB0&PID_1607") ||
                    tmpVirtualData.Contains("VID_0DB0&PID_1608") ||
                    tmpVirtualData.Contains("VID_0DB0&PID_1801"))
                {
                    C_Registry.SetKeyValue(@"Component\AI Engine", "Lighting", "1", RegistryValueKind.DWord);
                }
                else
                {
                    C_Registry.SetKeyValue(@"Component\AI Engine", "Lighting", "0", RegistryValueKind.DWord);
                }

                C_Registry.SetKeyValue(@"Component\AI Engine", "Audio", "1", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\AI Engine", "Visual", "1", RegistryValueKind.DWord);
                // With SmartAuoOSD at 1, every scenario skips the helper launch that shows its
                // notice (the launch runs only when the value is not 1).
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD", "1", RegistryValueKind.DWord);

            }

            //FW Support

            DataCenter._wmiAcpiLib2 = new WmiAcpiLib2();

            // Written as the SPkebyoard flag, which Transfer_Command's support-status reply reads
            // for the light byte. The getter needs DataCenter._wmiAcpiLib2 already created above.
            if (SupportedBackLight)
            {
                C_Registry.SetKeyValue(@"Component\AI Engine", @"SPkebyoard", "1", RegistryValueKind.DWord);
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\AI Engine", @"SPkebyoard", "0", RegistryValueKind.DWord);
            }

            // Retries until connected. Retries 1 to 9 each wait 1 s and every later retry waits 5
            // s, so after 9 failures the pace drops to one attempt per 5 s with no upper limit.
            bool started = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);

            string[] args = Environment.GetCommandLineArgs();
            int tmpi = 0;
            while (!started)
            {
                tmpi += 1;

                if (tmpi < 10)
                { System.Threading.SpinWait.SpinUntil(() => false, 1000); }//if 時間到=1000 b => 繼續

                else
                { System.Threading.SpinWait.SpinUntil(() => false, 5000); }//if 時間到=5000 b => 繼續

                started = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            }

            // AIMode is reset to 0 before its watcher starts, so this write raises no scenario
            // event; 0 also matches no case in the handler.
            C_Registry.SetKeyValue(@"Component\AI Engine", "ChangeStatus", "0", RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Component\AI Engine", "AIMode", "0", RegistryValueKind.DWord);

            #region Timer

            // The first check runs about 1 s after startup; after that it runs only when the
            // Engine watcher restarts the timer.
            AI_Timer = new Timer();
            AI_Timer.Interval = 1000;
            AI_Timer.AutoReset = false;
            AI_Timer.Enabled = true;
            AI_Timer.Start();
            AI_Timer.Elapsed += AI_Timer_Elapsed;

            // Created stopped (Stop after Enabled = true). Only the scenario handler's Lighting
            // branches start it.
            LightTimer = new Timer();
            LightTimer.Interval = 3000;
            LightTimer.AutoReset = false;
            LightTimer.Enabled = true;
            LightTimer.Stop();
            LightTimer.Elapsed += LightTimer_Elapsed;
            #endregion

            #region Watcher
            ManagementEventWatcher WatcherAI = new ManagementEventWatcher();

            // In WQL string literals a backslash is written as two, so the verbatim text with
            // doubled backslashes names the single-backslash key path. The event fires for writes
            // to the Engine value only.
            WqlEventQuery queryAI = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine' AND ValueName='Engine'");
            WatcherAI.EventArrived += new EventArrivedEventHandler(WatcherAI_EventArrived);
            WatcherAI.Query = queryAI;
            WatcherAI.Start();

            ManagementEventWatcher WatcherWolf = new ManagementEventWatcher();
            // Same key as above but filtered to AIMode. Each event runs the scenario handler on a
            // WMI callback thread, including its 600 ms and 1 s waits.
            WqlEventQuery queryWolf = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\AI Engine' AND ValueName='AIMode'");
            WatcherWolf.EventArrived += new EventArrivedEventHandler(WatcherWolf_EventArrived);
            WatcherWolf.Query = queryWolf;
            WatcherWolf.Start();
            #endregion
            return 1003;
        }

        /// <summary>
        /// Reads the keyboard backlight level and records it, then sets the backlight. It writes
        /// anything only when the GET invoke succeeds with a Flag above 0, and it takes the current
        /// level from Data[3]. For example, LighntControl true writes 0x83 (131) to EC_KB and sends
        /// that one byte to the backlight control method with 0xD3.
        /// </summary>
        private void LightTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            LightTimer.Stop();

            WmiAcpiLib2.InvokeResults _invokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Keyboard_LED_Backlight_GET, 0x00, new byte[6]);
            byte tmpKBCurrLV = 0;
            if (_invokeResults.InvokeMethodResult == true && _invokeResults.Flag > 0)
            {
                tmpKBCurrLV = _invokeResults.Data[3];
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "KeyBoard", (int)tmpKBCurrLV, RegistryValueKind.DWord);
                int backlight = LighntControl ? 0x83 : 0x80;
                C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "EC_KB", backlight, RegistryValueKind.DWord);
                DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.WMI0_METHOD_BACKLIGHT_CONTROL, 0xD3, new byte[] { (byte)backlight });     
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the thread that ran MainEntry.
        /// </summary>
        private void AI_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Check_Start_AI_Engine();
        }

        private void WatcherAI_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Stop then Start restarts the 1 s countdown, so a burst of Engine writes within a
            // second leads to a single check.
            AI_Timer.Stop();
            AI_Timer.Start();
        }

        /// <summary>
        /// Chooses the check by CPU type. A type above 12 other than 21 goes straight to the
        /// firmware check. Any other type needs the BIOS BaseBoardProduct to contain one of five
        /// listed board names first. The firmware check needs a WMI major version of at least 2 and
        /// the support list's Data[3] with GetBit(3) set. A failed invoke leaves the field at its
        /// previous value.
        /// </summary>
        public bool SupportedBackLight
        {
            get
            {
                int cpuType = (int)Features.GetCpuType();
                if (cpuType > 12 && cpuType != 21)
                {
                    if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 0x02)
                    {
                        WmiAcpiLib2.InvokeResults _invokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.WMI0_METHOD_SUPPORT_List, 0x01, new byte[6]);
                        if (_invokeResults.InvokeMethodResult == true && _invokeResults.Flag > 0)
                        {
                            if (_invokeResults.Data[3].GetBit(3))
                            {
                                supportedBackLight = true;
                            }
                            else
                            {
                                supportedBackLight = false;
                            }
                        }
                    }
                    else
                    {
                        supportedBackLight = false;
                    }
                }
                else
                {
                    // Reads BaseBoardProduct from the BIOS description key under HKLM, converted
                    // with ToString.
                    string text = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS", true).GetValue("BaseBoardProduct").ToString();
                    if (text.Contains("15H1") || text.Contains("14J1") || text.Contains("14P1") || text.Contains("15H4") || text.Contains("14L1"))
                    {
                        if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 0x02)
                        {
                            WmiAcpiLib2.InvokeResults _invokeResults = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.WMI0_METHOD_SUPPORT_List, 0x01, new byte[6]);
                            if (_invokeResults.InvokeMethodResult == true && _invokeResults.Flag > 0)
                            {
                                if (_invokeResults.Data[3].GetBit(3))
                                {
                                    supportedBackLight = true;
                                }
                                else
                                {
                                    supportedBackLight = false;
                                }
                            }
                        }
                        else
                        {
                            supportedBackLight = false;
                        }
                    }
                    else
                    {
                        supportedBackLight = false;
                    }
                }
                return supportedBackLight;
            }
        }

        /// <summary>
        /// Refreshes the component presence flags, then applies the mode now in AIMode. Modes 1 to
        /// 4 follow one pattern. First the notice helper runs unless SmartAuoOSD is 1. Then each of
        /// Performance, Lighting, Visual and Audio acts only when its switch reads 1. Mode 5 sends
        /// its command only under Performance, mode 6 always sends its command, and 0 or any other
        /// value does nothing.
        /// </summary>
        private void WatcherWolf_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Only existsMysticLight and existsObnenex are cleared here; the other flags, once
            // set, stay true until the process restarts.
            existsMysticLight = false;
            if (!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Mystic Light", "Version")))
            {
                existsMysticLight = true;
            }

            if (!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\User Scenario", "Version")))
            {
                existsUserScenario = true;
            }

            if (!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\True Color", "Version")))
            {
                existsTrueColor = true;
            }
            
            existsObnenex = false;
            if (!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Sound Tune", "Version")))
            {
                existsNoise = true;
            }

            int INT_AIMode = C_Registry.GetKeyIntValue(@"Component\AI Engine\", "AIMode");
            switch (INT_AIMode)
            {
                case 0x01: //Gaming
                    int tmpExitCode = -1;
                    bool tmpFlag = false;
                    ProcessStartInfo startInfo = new ProcessStartInfo();

                    // The helper's argument differs per mode (81, 82, 84, 85). It runs through the
                    // pipe service, and its exit code and flag are not checked.
                    if (1 != C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD"))
                    {
                        startInfo.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                        startInfo.Arguments = $@"81";
                        NativeNamedPipeClient.RunExecutableByService(startInfo, out tmpExitCode, out tmpFlag);
                    }

                    //Gaming Performance
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance"))
                    {
                        // Calls the host callback stored by Transfer_ToAPI(CommandHandler). The
                        // host must have supplied it before an AIMode change, or this delegate
                        // call throws.
                        DataCenter.Transfer_ToAPI(@"Base Module", DataCenter.CMD_AI_Gaming);
                    }

                    //Gaming Lighting
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Lighting"))
                    {
                        if (existsMysticLight)
                        {
                            // The first matching ID group sets the style index, and text matching
                            // no group writes nothing. The apply flag always follows its index
                            // after a 600 ms wait.
                            string tmpVirtualData = C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "SSimulationData");

                            if (tmpVirtualData.Contains("VID_1462&PID_1565"))
                            {
                                C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_StyleIndex", "168", RegistryValueKind.DWord);
                                System.Threading.SpinWait.SpinUntil(() => false, 600);
                                C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_Apply", "1", RegistryValueKind.DWord);
                            }
                            else if (tmpVirtualData.Contains("VID_1462&PID_1601") ||
                             tmpVirtualData.Contains("VID_0DB0&PID_1602") ||
                             tmpVirtualData.Contains("VID_0DB0&PID_1604") ||
                             tmpVirtualData.Contains("VID_0DB0&PID_1606") ||
                             tmpVirtualData.Contains("VID_0DB0&PID_1608"))
                            {
                                C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_StyleIndex", "112", RegistryValueKind.DWord);
                                System.Threading.SpinWait.SpinUntil(() => false, 600);
                                C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_Apply", "1", RegistryValueKind.DWord);
                            }
                            else if (tmpVirtualData.Contains("VID_1462&PID_1603") ||
                             tmpVirtualData.Contains("VID_0DB0&PID_1605") ||
                             tmpVirtualData.Contains("VID_0DB0&PID_1607") ||
                             tmpVirtualData.Contains("VID_0DB0&PID_1801"))
                            {
                                C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_StyleIndex", "76", RegistryValueKind.DWord);
                                System.Threading.SpinWait.SpinUntil(() => false, 600);
                                C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_Apply", "1", RegistryValueKind.DWord);
                            }
                        }
                        else if (supportedBackLight)
                        {
                            LighntControl = true;
                            LightTimer.Stop();
                            LightTimer.Start();
                        }
                    }

                    //Gaming Visual
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Visual"))
                    {
                        // Text containing "Customize" gives command 0x01 and anything else gives
                        // 0x02. The number is stored as a string value.
                        string data = C_Registry.GetKeyValue(@"Component\True Color\Data", "GamingMode_DisplayMode");

                        if (data.Contains("Customize"))
                        {
                            C_Registry.SetKeyValue(@"Component\True Color\Data\", "NGM_Command", 0x01, RegistryValueKind.String);
                        }
                        else
                        {
                            C_Registry.SetKeyValue(@"Component\True Color\Data\", "NGM_Command", 0x02, RegistryValueKind.String);
                        }
                    }

                    //Gaming Audio
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Audio"))
                    {
                        // Waits 1 s before launching the audio helper with this mode's argument
                        // (18 here, 15, 17 and 16 in the other modes).
                        System.Threading.SpinWait.SpinUntil(() => false, 1000);
                        startInfo = new ProcessStartInfo();
                        startInfo.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                        startInfo.Arguments = $@"18";

                        NativeNamedPipeClient.RunExecutableByService(startInfo, out tmpExitCode, out tmpFlag);
                    }

                    break;
                case 0x02: //Work
                    int tmpExitCode1 = -1;
                    bool tmpFlag1 = false;
                    ProcessStartInfo startInfo1 = new ProcessStartInfo();

                    if (1 != C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD"))
                    {
                        startInfo1.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                        startInfo1.Arguments = $@"82";
                        NativeNamedPipeClient.RunExecutableByService(startInfo1, out tmpExitCode1, out tmpFlag1);
                    }

                    //Work Performance
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance"))
                    {
                        DataCenter.Transfer_ToAPI(@"Base Module", DataCenter.CMD_AI_Work);
                    }

                    //Work Lighting
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Lighting"))
                    {
                        if (existsMysticLight)
                        {
                            C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_StyleIndex", "208", RegistryValueKind.DWord);
                            System.Threading.SpinWait.SpinUntil(() => false, 600);
                            C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_Apply", "1", RegistryValueKind.DWord);
                        }
                        else if (supportedBackLight)
                        {
                            LighntControl = true;
                            LightTimer.Stop();
                            LightTimer.Start();
                        }
                    }

                    //Work Visual
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Visual"))
                    {
                        string data = C_Registry.GetKeyValue(@"Component\True Color\Data", "GamingMode_DisplayMode");

                        // Order matters. Text containing "P3" gives 0x09 even if it also contains
                        // "RGB". "sRGB" contains "RGB" and so reaches the inner test, giving 0x00,
                        // while other RGB text gives 0x06. Text with neither writes nothing.
                        if (data.Contains("P3"))
                        {
                            C_Registry.SetKeyValue(@"Component\True Color\Data\", "NGM_Command", 0x09, RegistryValueKind.String);
                        }
                        else if (data.Contains("RGB"))
                        {
                            if(data.Contains("sRGB"))
                            {
                                C_Registry.SetKeyValue(@"Component\True Color\Data\", "NGM_Command", 0x00, RegistryValueKind.String);
                            }
                            else
                            {
                                C_Registry.SetKeyValue(@"Component\True Color\Data\", "NGM_Command", 0x06, RegistryValueKind.String);
                            }
                        }
                    }

                    //Work Audio
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Audio"))
                    {
                        System.Threading.SpinWait.SpinUntil(() => false, 1000);
                        startInfo1 = new ProcessStartInfo();
                        startInfo1.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                        startInfo1.Arguments = $@"15";

                        NativeNamedPipeClient.RunExecutableByService(startInfo1, out tmpExitCode1, out tmpFlag1);
                    }
                    break;
                case 0x03: //Meeting
                    int tmpExitCode2 = -1;
                    bool tmpFlag2 = false;
                    ProcessStartInfo startInfo2 = new ProcessStartInfo();

                    if (1 != C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD"))
                    {
                        startInfo2.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                        startInfo2.Arguments = $@"84";
                        NativeNamedPipeClient.RunExecutableByService(startInfo2, out tmpExitCode2, out tmpFlag2);
                    }

                    //Meeting Performance
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance"))
                    {
                        DataCenter.Transfer_ToAPI(@"Base Module", DataCenter.CMD_AI_Meeting);
                    }

                    //Meeting Lighting
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Lighting"))
                    {
                        if (existsMysticLight)
                        {
                            C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_StyleIndex", "208", RegistryValueKind.DWord);
                            System.Threading.SpinWait.SpinUntil(() => false, 600);
                            C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_Apply", "1", RegistryValueKind.DWord);
                        }
                        else if (supportedBackLight)
                        {
                            LighntControl = true;
                            LightTimer.Stop();
                            LightTimer.Start();
                        }
                    }

                    // Runs whenever the sound component is present, with no switch check. It
                    // writes 0x42 and then 0x44 to the same value, 600 ms apart.
                    if (existsNoise)
                    {
                        System.Threading.SpinWait.SpinUntil(() => false, 600);
                        C_Registry.SetKeyValue(@"Component\Sound Tune\", "Overwolf", 0x42, RegistryValueKind.String);
                        System.Threading.SpinWait.SpinUntil(() => false, 600);
                        C_Registry.SetKeyValue(@"Component\Sound Tune\", "Overwolf", 0x44, RegistryValueKind.String);
                    }

                    //Meeting Visual
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Visual"))
                    {
                        // Meeting always sends 0x05 when Visual is on, without reading the
                        // display-mode text.
                        C_Registry.SetKeyValue(@"Component\True Color\Data\", "NGM_Command", 0x05, RegistryValueKind.String);
                    }

                    //Meeting Audio
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Audio"))
                    {
                        System.Threading.SpinWait.SpinUntil(() => false, 1000);
                        startInfo2 = new ProcessStartInfo();
                        startInfo2.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                        startInfo2.Arguments = $@"17";

                        NativeNamedPipeClient.RunExecutableByService(startInfo2, out tmpExitCode2, out tmpFlag2);
                    }
                    break;
                case 0x04: //Enterainment
                    int tmpExitCode3 = -1;
                    bool tmpFlag3 = false;
                    ProcessStartInfo startInfo3 = new ProcessStartInfo();

                    if (1 != C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD"))
                    {
                        startInfo3.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                        startInfo3.Arguments = $@"85";
                        NativeNamedPipeClient.RunExecutableByService(startInfo3, out tmpExitCode3, out tmpFlag3);
                    }

                    //Enterainment Performance
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance"))
                    {
                        DataCenter.Transfer_ToAPI(@"Base Module", DataCenter.CMD_AI_Enterainment);
                    }

                    //Enterainment Lighting
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Lighting"))
                    {
                        if (existsMysticLight)
                        {
                            C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_StyleIndex", "19", RegistryValueKind.DWord);
                            System.Threading.SpinWait.SpinUntil(() => false, 600);
                            C_Registry.SetKeyValue(@"Component\Mystic Light\ML Control", "AIEngine_Apply", "1", RegistryValueKind.DWord);
                        }
                        else if (supportedBackLight)
                        {
                            // Entertainment is the only mode that clears LighntControl, so its
                            // backlight write is 0x80.
                            LighntControl = false;
                            LightTimer.Stop();
                            LightTimer.Start();
                        }
                    }

                    //Enterainment Visual
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Visual"))
                    {
                        C_Registry.SetKeyValue(@"Component\True Color\Data\", "NGM_Command", 0x03, RegistryValueKind.String);
                    }

                    //Enterainment Audio
                    if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Audio"))
                    {
                        System.Threading.SpinWait.SpinUntil(() => false, 1000);
                        startInfo3 = new ProcessStartInfo();
                        startInfo3.FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe";
                        startInfo3.Arguments = $@"16";

                        NativeNamedPipeClient.RunExecutableByService(startInfo3, out tmpExitCode3, out tmpFlag3);
                    }
                    break;
                case 0x05: //None
                    if(1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance"))
                    {
                        DataCenter.Transfer_ToAPI(@"Base Module", DataCenter.CMD_AI_Non);
                    }
                    break;
                // Unlike mode 5, this command is sent without checking the Performance switch.
                case 0x06 : //Special
                    DataCenter.Transfer_ToAPI(@"Base Module", DataCenter.CMD_AI_Special);
                    break;
            }
        }

        /// <summary>
        /// Stops the timer, then reconciles the engine process with Engine. When Engine is 1 and a
        /// process with that name already exists it returns. When Engine is 1 and none exists it
        /// launches the executable through the pipe service with argument "21". For any other value
        /// it kills every process with that name.
        /// </summary>
        private void Check_Start_AI_Engine()
        {
            AI_Timer.Stop();
            if (1 == C_Registry.GetKeyIntValue (@"Component\AI Engine\", "Engine"))
            {
                //檢查是否執行中
                bool exists = false;

                // The loop only detects whether at least one match exists.
                foreach (Process process in Process.GetProcessesByName("PELRAVEL_AI_Engine"))
                {
                    exists = true;
                }
                if (exists == true) {
                    return;
                }

                //沒啟動
                int tmpExitCode = -1;
                bool tmpFlag = false;
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = DataCenter.PlatformInfo.Path_Root + "PELRAVEL_AI_Engine.exe";
                startInfo.Arguments = "21";
                NativeNamedPipeClient.RunExecutableByService(startInfo, out tmpExitCode, out tmpFlag);
            }
            else
            {
                foreach (Process process in Process.GetProcessesByName("PELRAVEL_AI_Engine"))
                {
                    process.Kill();
                }
            }
        }

        /// <summary>
        /// Kills every engine process by name whatever Engine holds. The timers and watchers are
        /// not stopped here.
        /// </summary>
        public void Release()
        {
            foreach (Process process in Process.GetProcessesByName("PELRAVEL_AI_Engine"))
            {
                process.Kill();
            }
        }

        /// <summary>
        /// Path_Root is joined to file names by plain concatenation, so the scenario handler and
        /// engine start expect it to end with a path separator.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Accepts a version message of 8 command bytes followed by UTF-8 text, and the desktop
        /// page's (041) profile, support and switch commands; answers "1" to any other non-empty
        /// input. Null or empty input returns null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if(SourceData!=null && SourceData.Length > 0)
            { 
                // A CompareBytes result of 0 selects the branch. Branches are tried in order, so
                // the 8-byte version header is checked before the 4-byte prefixes.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    // The version text after the 8-byte header is not used; any payload, even an
                    // empty one or text that is no version, is answered "1".
                    return Encoding.ASCII.GetBytes("1");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_GetAIData, 0, 4) == 0)
                {
                    // Empty until the page has saved a profile.
                    return Encoding.UTF8.GetBytes(C_Registry.GetKeyValue(@"Component\AI Engine", "ProfileData"));
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetAIData, 0, 4) == 0)
                {
                    // Stores everything after the 4-byte prefix as UTF-8 text. For example, the
                    // prefix plus the bytes of "{}" stores "{}", and the bare prefix stores an
                    // empty string.
                    C_Registry.SetKeyValue(@"Component\AI Engine", "ProfileData", Encoding.UTF8.GetString(SourceData, 4, SourceData.Length - 4), RegistryValueKind.String);
                    return Encoding.ASCII.GetBytes("1");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_GetEffectSupportStatus, 0, 4) == 0)
                {
                    // One byte per effect, light, audio, visual, performance: 1 when the component
                    // that carries it out is installed (or, for light, the keyboard backlight),
                    // else 2. The page keeps asking while the first byte is 0.
                    bool light = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Mystic Light", "Version")) || C_Registry.GetKeyIntValue(@"Component\AI Engine", "SPkebyoard") == 1;
                    bool audio = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Sound Tune", "Version"));
                    bool visual = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\True Color", "Version"));
                    bool performance = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\User Scenario", "Version"));
                    // For example, with light and visual components installed but not audio or
                    // performance, the reply is { 1, 2, 1, 2 }.
                    return new[] { light, audio, visual, performance }.Select(x => (byte)(x ? 1 : 2)).ToArray();
                }
                else if (SourceData.Length == 4 && C_API.CompareBytes(SourceData, DataCenter.CMD_SetShowOSD, 0, 3) == 0)
                {
                    // The scenario handler shows its notice unless SmartAuoOSD is 1; 2 shows it.
                    bool show = SourceData[3] == 0x01;
                    // Needs exactly four bytes: 01 00 03 01 writes 1 and 2, while any other fourth
                    // byte, 00 included, writes 0 and 1. A five-byte message falls through to the
                    // final "1" reply without writing.
                    C_Registry.SetKeyValue(@"Component\AI Engine", "Switch_ShowOSD", show ? "1" : "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "SmartAuoOSD", show ? "2" : "1", RegistryValueKind.DWord);
                    return Encoding.ASCII.GetBytes("1");
                }
                else if (SourceData.Length == 4 && C_API.CompareBytes(SourceData, DataCenter.CMD_Switch, 0, 2) == 0 && SourceData[2] >= 1 && SourceData[2] < DataCenter.Switch_Names.Length)
                {
                    // The master switch writes Engine, whose watcher starts or stops the engine.
                    string value = SourceData[3] == 0x01 ? "1" : "0";
                    // Writes both names for the switch. For example, 01 01 03 01 sets Switch_Audio
                    // and Audio to 1. A third byte of 0, or 6 and above, fails the range test and
                    // gets the final "1" reply with nothing written.
                    foreach (string name in DataCenter.Switch_Names[SourceData[2]])
                    {
                        C_Registry.SetKeyValue(@"Component\AI Engine", name, value, RegistryValueKind.DWord);
                    }
                    // The page watches Refresh and then reads the switches again.
                    int refresh = Math.Max(0, C_Registry.GetKeyIntValue(@"Component\AI Engine", "Refresh"));
                    // Math.Max turns a reading of -1 or below into 0, so the first bump writes 1.
                    C_Registry.SetKeyValue(@"Component\AI Engine", "Refresh", (refresh + 1).ToString(), RegistryValueKind.DWord);
                    return Encoding.ASCII.GetBytes("1");
                }
                else if (SourceData.Length > 0)
                {
                    // Any exception from the comparison is swallowed, so every unmatched non-empty
                    // input still gets "1".
                    try
                    {

                        C_API.CompareBytes(SourceData, PluginClass.CMD_Change_AI_Setting, 0, 8);
                    }
                    catch { }

                    return Encoding.ASCII.GetBytes("1");
                }
            }
            return null;

        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            // Kept in DataCenter for the scenario handler, which calls it for every Performance
            // and Special command.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {      
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }

        /// <summary>
        /// Parses both strings with System.Version, which throws on text that is not a version.
        /// Components compare numerically, so "1.2.10" against "1.2.9" gives 1. "1.2" against
        /// "1.2.0" gives -1 because an absent build component counts as lower than 0.
        /// </summary>
        public class VersionComparer
        {
            public static int CompareVersions(string versionA, string versionB)
            {
                Version a = new Version(versionA);
                Version b = new Version(versionB);

                return a.CompareTo(b); // returns: 0 if same, 1 if a > b, -1 if a < b.
            }
        }
    }

}
