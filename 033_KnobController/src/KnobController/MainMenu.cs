/*
 * Handles the knob device's menu lifecycle and reads which monitors are attached. Init loads
 * registry and game data, builds the menu items, subscribes to the device's knob and press events,
 * creates a one-shot timer and starts the device. Close undoes those steps in reverse.
 * StartTimer_5S arms that timer so TimerTask sends the display back to Menu_Origin after a delay
 * set per menu item. CheckisMonitorConnected reads each attached monitor and matches it to a
 * record in the decrypted online data that GetOnlineData loads, filling List_MonitorItem and the
 * "Monitor_Device" registry value.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using Class_API;
using System.Reflection;
namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {
            /// <summary>
            /// Runs on a thread-pool thread when Timer_5s fires, and returns the display to
            /// Menu_Origin.
            /// </summary>
            private void TimerTask(object obj)
            {
                SwitchToMenu(Menu_Origin);
            }
            /// <summary>
            /// Because the period is -1, the timer fires at most once per call; each call replaces
            /// any earlier due time. Timer_5s is only created in Init, so this must not run before
            /// Init.
            /// </summary>
            private void StartTimer_5S(MenuItem Menu)
            {
                if (Menu.isBackToScreenSaver)
                {
                    // Arms the timer to fire after Menu.CountMs_BackToScreenSaver milliseconds.
                    // For example, 5000 calls TimerTask once after five seconds.
                    Timer_5s.Change(Menu.CountMs_BackToScreenSaver, -1);
                }
                else
                {
                    // Disables the timer, so any pending return to Menu_Origin is cancelled.
                    Timer_5s.Change(-1, -1);
                }
            }

            public MenuItem_CountDownTimer Menu_CountDownTimer = new MenuItem_CountDownTimer();
            public MenuItem_CountDownTimer_Transition Menu_CountDownTimer_Transition = new MenuItem_CountDownTimer_Transition();
            public MenuItem_CountDownTimer_SettingTime_Center Menu_CountDownTimer_SettingTime_Center = new MenuItem_CountDownTimer_SettingTime_Center();
            public MenuItem_CountDownTimer_SettingTime_Plus Menu_CountDownTimer_SettingTime_Plus = new MenuItem_CountDownTimer_SettingTime_Plus();
            public MenuItem_CountDownTimer_SettingTime_Minus Menu_CountDownTimer_SettingTime_Minus = new MenuItem_CountDownTimer_SettingTime_Minus();
            public MenuItem_CountDownTimer_Start Menu_CountDownTimer_Start = new MenuItem_CountDownTimer_Start();
            public MenuItem_CountDownTimer_Stop Menu_CountDownTimer_Stop = new MenuItem_CountDownTimer_Stop();
            public MenuItem_CountDownTimer_Pause Menu_CountDownTimer_Pause = new MenuItem_CountDownTimer_Pause();
            public MenuItem_CountDownTimer_Continue Menu_CountDownTimer_Continue = new MenuItem_CountDownTimer_Continue();
            public MenuItem_FreeUpMemory Menu_FreeUpMemory = new MenuItem_FreeUpMemory();
            public MenuItem_FreeUpMemory_Transition Menu_FreeUpMemory_Transition = new MenuItem_FreeUpMemory_Transition();
            public MenuItem_FreeUpMemory_Apply Menu_FreeUpMemory_Apply = new MenuItem_FreeUpMemory_Apply();
            public MenuItem_AIEngine Menu_AIEngine = new MenuItem_AIEngine();
            public MenuItem_AIEngine_Switch Menu_AIEngine_Switch = new MenuItem_AIEngine_Switch();
            public MenuItem_AIEngine_Apply Menu_AIEngine_Apply = new MenuItem_AIEngine_Apply();
            public MenuItem_Obnenex Menu_Obnenex = new MenuItem_Obnenex();
            public MenuItem_Obnenex_Transition Menu_Obnenex_Transition = new MenuItem_Obnenex_Transition();
            public MenuItem_Obnenex_Music Menu_Obnenex_Music = new MenuItem_Obnenex_Music();
            public MenuItem_Obnenex_Gaming Menu_Obnenex_Gaming = new MenuItem_Obnenex_Gaming();
            public MenuItem_Obnenex_Movie Menu_Obnenex_Movie = new MenuItem_Obnenex_Movie();
            public MenuItem_Obnenex_Communication Menu_Obnenex_Communication = new MenuItem_Obnenex_Communication();
            public MenuItem_Obnenex_Smart Menu_Obnenex_Smart = new MenuItem_Obnenex_Smart();
            public MenuItem_Obnenex_Music_Apply Menu_Obnenex_Music_Apply = new MenuItem_Obnenex_Music_Apply();
            public MenuItem_Obnenex_Gaming_Apply Menu_Obnenex_Gaming_Apply = new MenuItem_Obnenex_Gaming_Apply();
            public MenuItem_Obnenex_Movie_Apply Menu_Obnenex_Movie_Apply = new MenuItem_Obnenex_Movie_Apply();
            public MenuItem_Obnenex_Communication_Apply Menu_Obnenex_Communication_Apply = new MenuItem_Obnenex_Communication_Apply();
            public MenuItem_Obnenex_Smart_Apply Menu_Obnenex_Smart_Apply = new MenuItem_Obnenex_Smart_Apply();
            public MenuItem_Scenario Menu_Scenario = new MenuItem_Scenario();
            public MenuItem_Scenario_Transition Menu_Scenario_Transition = new MenuItem_Scenario_Transition();
            public MenuItem_Scenario_None Menu_Scenario_None = new MenuItem_Scenario_None();
            public MenuItem_Scenario_Extreme Menu_Scenario_Extreme = new MenuItem_Scenario_Extreme();
            public MenuItem_Scenario_Balanced Menu_Scenario_Balanced = new MenuItem_Scenario_Balanced();
            public MenuItem_Scenario_Silent Menu_Scenario_Silent = new MenuItem_Scenario_Silent();
            public MenuItem_Scenario_Customize Menu_Scenario_Customize = new MenuItem_Scenario_Customize();
            public MenuItem_Scenario_None_Apply Menu_Scenario_None_Apply = new MenuItem_Scenario_None_Apply();
            public MenuItem_Scenario_Extreme_Apply Menu_Scenario_Extreme_Apply = new MenuItem_Scenario_Extreme_Apply();
            public MenuItem_Scenario_Balanced_Apply Menu_Scenario_Balanced_Apply = new MenuItem_Scenario_Balanced_Apply();
            public MenuItem_Scenario_Silent_Apply Menu_Scenario_Silent_Apply = new MenuItem_Scenario_Silent_Apply();
            public MenuItem_Scenario_Customize_Apply Menu_Scenario_Customize_Apply = new MenuItem_Scenario_Customize_Apply();
            public MenuItem Menu_None = new MenuItem();
            public MenuItem_Origin Menu_Origin = new MenuItem_Origin();
            public MenuItem_MusicSwitch Menu_MusicSwitch = new MenuItem_MusicSwitch();
            public MenuItem_MusicSwitch_Transition Menu_MusicSwitch_Transition = new MenuItem_MusicSwitch_Transition();
            public MenuItem_MusicSwitch_PlayPause Menu_MusicSwitch_PlayPause = new MenuItem_MusicSwitch_PlayPause();
            public MenuItem_MusicSwitch_PlayPause_Apply Menu_MusicSwitch_PlayPause_Apply = new MenuItem_MusicSwitch_PlayPause_Apply();
            public MenuItem_MusicSwitch_NextTrack Menu_MusicSwitch_NextTrack = new MenuItem_MusicSwitch_NextTrack();
            public MenuItem_MusicSwitch_PrevTrack Menu_MusicSwitch_PrevTrack = new MenuItem_MusicSwitch_PrevTrack();
            public MenuItem_GameMode Menu_GameMode = new MenuItem_GameMode();
            public MenuItem_GameMode_Switch Menu_GameMode_Switch = new MenuItem_GameMode_Switch();
            public MenuItem_GameMode_Apply Menu_GameMode_Apply = new MenuItem_GameMode_Apply();
            public MenuItem_Volume Menu_Volume = new MenuItem_Volume();
            public MenuItem_Volume_Transition Menu_Volume_Transition = new MenuItem_Volume_Transition();
            public MenuItem_Volume_Center Menu_Volume_Center = new MenuItem_Volume_Center();
            public MenuItem_Volume_Plus Menu_Volume_Plus = new MenuItem_Volume_Plus();
            public MenuItem_Volume_Minus Menu_Volume_Minus = new MenuItem_Volume_Minus();
            public MenuItem_Volume_Plus_Origin_Transition Menu_Volume_Plus_Origin_Transition = new MenuItem_Volume_Plus_Origin_Transition();
            public MenuItem_Volume_Minus_Origin_Transition Menu_Volume_Minus_Origin_Transition = new MenuItem_Volume_Minus_Origin_Transition();
            public MenuItem_Volume_Plus_Origin Menu_Volume_Plus_Origin = new MenuItem_Volume_Plus_Origin();
            public MenuItem_Volume_Minus_Origin Menu_Volume_Minus_Origin = new MenuItem_Volume_Minus_Origin();
            public MenuItem_MacroKey Menu_MacroKey = new MenuItem_MacroKey();
            public MenuItem_MacroKey_Transition Menu_MacroKey_Transition = new MenuItem_MacroKey_Transition();
            /// <summary>
            /// Each of the five macro key items gets its number, its display name and an image path
            /// under ImageFloderPath_MacroKey. The matching _Apply items below use the same numbers
            /// and names, pass an empty third argument and use paths ending in "_Apply".
            /// </summary>
            public MenuItem_MacroKey_Key Menu_MacroKey_Key1 = new MenuItem_MacroKey_Key(1, "Gaming Mode 1", ImageFloderPath_MacroKey + @"\210_MacroKey_Key1");
            public MenuItem_MacroKey_Key Menu_MacroKey_Key2 = new MenuItem_MacroKey_Key(2, "Gaming Mode 2", ImageFloderPath_MacroKey + @"\220_MacroKey_Key2");
            public MenuItem_MacroKey_Key Menu_MacroKey_Key3 = new MenuItem_MacroKey_Key(3, "Gaming Mode 3", ImageFloderPath_MacroKey + @"\230_MacroKey_Key3");
            public MenuItem_MacroKey_Key Menu_MacroKey_Key4 = new MenuItem_MacroKey_Key(4, "Gaming Mode 4", ImageFloderPath_MacroKey + @"\240_MacroKey_Key4");
            public MenuItem_MacroKey_Key Menu_MacroKey_Key5 = new MenuItem_MacroKey_Key(5, "Gaming Mode 5", ImageFloderPath_MacroKey + @"\250_MacroKey_Key5");
            public MenuItem_MacroKey_Key_Apply Menu_MacroKey_Key1_Apply = new MenuItem_MacroKey_Key_Apply(1, "Gaming Mode 1", "", ImageFloderPath_MacroKey + @"\210_MacroKey_Key1_Apply");
            public MenuItem_MacroKey_Key_Apply Menu_MacroKey_Key2_Apply = new MenuItem_MacroKey_Key_Apply(2, "Gaming Mode 2", "", ImageFloderPath_MacroKey + @"\220_MacroKey_Key2_Apply");
            public MenuItem_MacroKey_Key_Apply Menu_MacroKey_Key3_Apply = new MenuItem_MacroKey_Key_Apply(3, "Gaming Mode 3", "", ImageFloderPath_MacroKey + @"\230_MacroKey_Key3_Apply");
            public MenuItem_MacroKey_Key_Apply Menu_MacroKey_Key4_Apply = new MenuItem_MacroKey_Key_Apply(4, "Gaming Mode 4", "", ImageFloderPath_MacroKey + @"\240_MacroKey_Key4_Apply");
            public MenuItem_MacroKey_Key_Apply Menu_MacroKey_Key5_Apply = new MenuItem_MacroKey_Key_Apply(5, "Gaming Mode 5", "", ImageFloderPath_MacroKey + @"\250_MacroKey_Key5_Apply");
            public MenuItem_HWMonitor Menu_HWMonitor = new MenuItem_HWMonitor();
            public MenuItem_HWMonitor_Transition Menu_HWMonitor_Transition = new MenuItem_HWMonitor_Transition();
            public MenuItem_HWMonitor_CPUFrequency Menu_HWMonitor_CPUFrequency = new MenuItem_HWMonitor_CPUFrequency();
            public MenuItem_HWMonitor_CPUTemperature Menu_HWMonitor_CPUTemperature = new MenuItem_HWMonitor_CPUTemperature();
            public MenuItem_HWMonitor_MEMFrequency Menu_HWMonitor_MEMFrequency = new MenuItem_HWMonitor_MEMFrequency();
            public MenuItem_HWMonitor_GPUClock Menu_HWMonitor_GPUClock = new MenuItem_HWMonitor_GPUClock();
            public MenuItem_HWMonitor_GPUUsage Menu_HWMonitor_GPUUsage = new MenuItem_HWMonitor_GPUUsage();
            public MenuItem_HWMonitor_Weather Menu_HWMonitor_Weather = new MenuItem_HWMonitor_Weather();
            public MenuItem_HWMonitor_Animate Menu_HWMonitor_Animate = new MenuItem_HWMonitor_Animate();
            /// <summary>
            /// These six entries are plain MenuItem objects built with the four-argument
            /// constructor. Their second argument runs from 7 through 12.
            /// </summary>
            public MenuItem Menu_HWMonitor_GPUTemperature = new MenuItem(3, 7, 0, 0);
            public MenuItem Menu_HWMonitor_CPUUsage = new MenuItem(3, 8, 0, 0);
            public MenuItem Menu_HWMonitor_CPUFan = new MenuItem(3, 9, 0, 0);
            public MenuItem Menu_HWMonitor_PUMPFan = new MenuItem(3, 10, 0, 0);
            public MenuItem Menu_HWMonitor_GPUFan = new MenuItem(3, 11, 0, 0);
            public MenuItem Menu_HWMonitor_Clock = new MenuItem(3, 12, 0, 0);
            public MenuItem_HWMonitor_Apply Menu_HWMonitor_Apply = new MenuItem_HWMonitor_Apply();
            public MenuItem_MysticLight Menu_MysticLight = new MenuItem_MysticLight();
            public MenuItem_MysticLight_Transition Menu_MysticLight_Transition = new MenuItem_MysticLight_Transition();
            public MenuItem_OSDControl Menu_OSDControl = new MenuItem_OSDControl();
            public MenuItem_OSDControl_Transition Menu_OSDControl_Transition = new MenuItem_OSDControl_Transition();

            public Class_KC013_Control Device_KC013 = new Class_KC013_Control();
            public MacroKey MacroKeyPath1 = new MacroKey();
            public MacroKey MacroKeyPath2 = new MacroKey();
            public MacroKey MacroKeyPath3 = new MacroKey();
            public MacroKey MacroKeyPath4 = new MacroKey();
            public MacroKey MacroKeyPath5 = new MacroKey();

            /// <summary>
            /// Order matters here. The menus must be in the dictionary and initialised before the
            /// event handlers are attached. The timer must exist before any code calls
            /// StartTimer_5S.
            /// </summary>
            public void Init()
            {
                Check_Registrykey_Existed();
                GameDatas GameData = new GameDatas();
                GameData.Parse_GameData();
                AddMenusToDictionary();
                Init_MenuItems();
                Class_KC013_Control.Event_LongPress += Handler_LongPress;
                Class_KC013_Control.Event_Knob += Handler_Knob;
                Class_KC013_Control.Event_ShortPress += Handler_ShortPress;
                // The predicate is never true, so this simply blocks the calling thread for 500 ms
                // before KnobEventOnOff is set.
                SpinWait.SpinUntil(() => false, 500);
                KnobEventOnOff = true;
                callback = new TimerCallback(TimerTask);
                // Created with due time and period both -1, so the timer stays idle until
                // StartTimer_5S arms it.
                Timer_5s = new System.Threading.Timer(callback, null, -1, -1);
                Device_KC013.Init();
                // While a festival is active, the value 2 is written to "Animation_Onboard" only
                // when the festival differs from the one stored under "Animation_Festival". The
                // profile is then saved.
                if (DataCenter.CurrentFestival != "None")
                {
                    if (DataCenter.CurrentFestival != Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "Animation_Festival"))
                    {
                        Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Onboard", 2, Microsoft.Win32.RegistryValueKind.DWord);
                        Class_Profile.SaveProfile();
                    }
                }
                else if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Onboard") == 2)
                {
                    int AnimationTask = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Task");
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Onboard", AnimationTask, Microsoft.Win32.RegistryValueKind.DWord);
                }
                UploadAnimation();
            }

            /// <summary>
            /// Every step shares one try block. If any call throws, the remaining steps are skipped
            /// and the error is logged with this file's name and the method name.
            /// </summary>
            public void Close()
            {
                try
                {
                    Class_KC013_Control.Event_LongPress -= Handler_LongPress;
                    Class_KC013_Control.Event_Knob -= Handler_Knob;
                    Class_KC013_Control.Event_ShortPress -= Handler_ShortPress;
                    // The handlers are detached and the flag is cleared before the 500 ms wait.
                    // The device then plays the updated animation, gets another second, and only
                    // after that are its input handler, thread and USB handle shut down.
                    KnobEventOnOff = false;
                    SpinWait.SpinUntil(() => false, 500);
                    Device_KC013.PlayUpdatedAnimation(true);
                    SpinWait.SpinUntil(() => false, 1000);
                    Device_KC013.StopInputEventHandler();
                    Device_KC013.StopThread();
                    Class_KC013_Control.iD_USB_close_device();
                }
                catch (Exception err)
                {
                    Class_Log.Print(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + err.ToString());
                }
            }

            #region OSD Control API
            /// <summary>
            /// Returns true whenever the device list is non-empty and no exception occurs, even if
            /// no monitor matched an online record. Any exception is swallowed and gives false, and
            /// List_MonitorItem may then hold only some of the monitors.
            /// </summary>
            private bool CheckisMonitorConnected()
            {
                bool Rtn = false;
                try
                {
                    List_MonitorItem.Clear();
                    if (OSDControl.DeviceList.Count > 0)
                    {
                        string Monitors = "";
                        // Refreshes List_OSDControl_OnlineData before it is searched. If the file
                        // is missing or yields no records, the backup list is used instead.
                        GetOnlineData();
                        for (int i = 0; i < OSDControl.DeviceList.Count; i++)
                        {
                            MonitorItem Monitor = new MonitorItem();
                            Monitor.Index = OSDControl.DeviceList[i].Index;
                            Monitor.ModelIndex = OSDControl.DeviceList[i].ModelIndex;

                            int Brightness = 0;
                            // If the brightness read fails, Monitor.Brightness keeps its default
                            // value.
                            if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out Brightness, OSDControl.DeviceList[i].Index))
                            {
                                Monitor.Brightness = Brightness;
                            }
                            // Each record is a '|'-separated line. The first record whose field 0
                            // equals the model index is used, and the break at the end stops the
                            // search there.
                            foreach (string SubStr in List_OSDControl_OnlineData)
                            {
                                string[] SplitStr = SubStr.Split('|');
                                // Int32Converter also reads a value written with a 0x prefix as
                                // hexadecimal. Text that does not parse, or a record with too few
                                // fields below, throws, and the outer catch makes the method
                                // return false.
                                if (Convert.ToInt32(new Int32Converter().ConvertFromString(SplitStr[0])) == Monitor.ModelIndex)
                                {
                                    Monitor.ShowName = SplitStr[1];
                                    Monitor.isHDRSupport = ((SplitStr[2] == "T") ? true : false);
                                    // Field 3 must be a name or number that EnumOSDMode accepts.
                                    // It is stored as its integer value.
                                    Monitor.OSDModeType = ((int)((EnumOSDMode)Enum.Parse(typeof(EnumOSDMode), SplitStr[3])));
                                    Monitor.ModeStyle = new List<EnumOSDModeStyle>();
                                    Monitor.StyleID = new List<int>();
                                    Monitor.StyleText = new List<string>();

                                    #region Premium Color
                                    // For the four models listed, PremiumColor is added first to
                                    // ModeStyle, StyleID and StyleText, with ID 1. This happens
                                    // only when the firmware read succeeds and the version meets
                                    // that model's minimum. A failed firmware read skips the
                                    // style.
                                    switch (Monitor.ModelIndex)
                                    {
                                        case (int)EnumModelName.AW3225QF:
                                        case (int)EnumModelName.AW2524H:
                                        case (int)EnumModelName.AW3324DM:
                                        case (int)EnumModelName.AWVW2724AP:
                                            int FirmWare;
                                            if (OSDControl.GetCommand(OSDControl.CMD.FirmWare, out FirmWare, OSDControl.DeviceList[i].Index))
                                            {
                                                if ((Monitor.ModelIndex == (int)EnumModelName.AW3225QF && FirmWare >= 17) ||
                                                    (Monitor.ModelIndex == (int)EnumModelName.AW2524H && FirmWare >= 37) ||
                                                    (Monitor.ModelIndex == (int)EnumModelName.AW3324DM && FirmWare >= 24) ||
                                                    (Monitor.ModelIndex == (int)EnumModelName.AWVW2724AP && FirmWare >= 105))
                                                {
                                                    Monitor.ModeStyle.Add(EnumOSDModeStyle.PremiumColor);
                                                    Monitor.StyleID.Add(1);
                                                    Monitor.StyleText.Add("PremiumColor");
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    #endregion
                                    // Field 4 holds two-digit hex codes, one per mode style. For
                                    // example, "0A1F" gives 10 and then 31. An odd trailing digit
                                    // is ignored because the length is halved with integer
                                    // division.
                                    for (int j = 0; j < SplitStr[4].Length / 2; j++)
                                    {
                                        int index = Convert.ToInt32(SplitStr[4].Substring(j * 2, 2), 16);
                                        // Enum.Parse accepts any numeric string, even one that is
                                        // not a defined member. Enum.GetName then returns null for
                                        // that index, so StyleText can hold null.
                                        Monitor.ModeStyle.Add((EnumOSDModeStyle)Enum.Parse(typeof(EnumOSDModeStyle), index.ToString()));
                                        Monitor.StyleID.Add(index);
                                        Monitor.StyleText.Add(Enum.GetName(typeof(EnumOSDModeStyle), index));
                                    }
                                    Monitor.InputSource = new List<OSDControl.EnumInputSource_CMD>();
                                    // Field 5 is decoded the same way: two hex digits per input
                                    // source.
                                    for (int j = 0; j < SplitStr[5].Length / 2; j++)
                                    {
                                        int index = Convert.ToInt32(SplitStr[5].Substring(j * 2, 2), 16);
                                        Monitor.InputSource.Add((OSDControl.EnumInputSource_CMD)Enum.Parse(typeof(OSDControl.EnumInputSource_CMD), index.ToString()));
                                    }

                                    // Fields 6 to 12 are read in a fixed order. Only an exact "T"
                                    // counts as true. Field 8 must be a decimal integer.
                                    Monitor.isScreenAssistanceSupport = ((SplitStr[6] == "T") ? true : false);
                                    Monitor.isSmartCrosshairSupport = ((SplitStr[7] == "T") ? true : false);
                                    Monitor.AimType = Convert.ToInt32(SplitStr[8]);

                                    Monitor.isNightVersionSupport = ((SplitStr[9] == "T") ? true : false);
                                    Monitor.isOptixScopeSupport = ((SplitStr[10] == "T") ? true : false);
                                    Monitor.isPIPPBPSupport = ((SplitStr[11] == "T") ? true : false);
                                    Monitor.isResponseTimeSupport = ((SplitStr[12] == "T") ? true : false);
                                    // The eco mode flag is read from the field at index
                                    // OSDControl_ScreenAssistance_ModeItemNumber, not from a fixed
                                    // position.
                                    Monitor.isEcoModeSupport = ((SplitStr[OSDControl_ScreenAssistance_ModeItemNumber] == "T") ? true : false);
                                    break;
                                }
                            }
                            // ShowName stays null only when no record matched. Such monitors are
                            // left out of both List_MonitorItem and the registry list.
                            if (Monitor.ShowName != null)
                            {
                                Monitors = Monitors + Monitor.ShowName + ",";
                                List_MonitorItem.Add(Monitor);
                            }
                        }
                        if (!string.IsNullOrEmpty(Monitors))
                        {
                            // Drops the trailing comma, so two matched monitors "A" and "B" are
                            // stored as "A,B". If none matched, "Monitor_Device" is left
                            // unchanged.
                            Monitors = Monitors.Remove(Monitors.Length - 1, 1);
                            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Monitor_Device", Monitors,Microsoft.Win32.RegistryValueKind.String);
                        }
                        Rtn = true;
                    }
                    else
                    {
                        // With no devices attached, "Monitor_Device" is cleared to an empty string
                        // and the method returns false.
                        Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Monitor_Device", "", Microsoft.Win32.RegistryValueKind.String);
                    }
                }
                catch (Exception)
                {
                }
                return Rtn;
            }

            /// <summary>
            /// The key is the upper-case hexadecimal string form of this integer constant. It is
            /// passed unchanged to C_Encrypt.DecryptBase64.
            /// </summary>
            private string CryptoKey = 232345599.ToString("X");
            /// <summary>
            /// Always leaves List_OSDControl_OnlineData filled from the file or from the backup
            /// list. The file sits under the SDK "WorkDir" registry path, which is joined with no
            /// separator added, so that value must end with a backslash.
            /// </summary>
            public void GetOnlineData()
            {
                string path = Common_API.GetRegKey_String(DataCenter.Path_Reg_SDK, "WorkDir") + @"Data\OSDControl Online Data.dat";

                List_OSDControl_OnlineData.Clear();
                if (File.Exists(path))
                {
                    string line = "";
                    StringBuilder sb = new StringBuilder();
                    using (StreamReader file = new StreamReader(path))
                    {
                        // AppendLine adds Environment.NewLine after each line, so the rebuilt text
                        // uses "\r\n" breaks on Windows. The split further down depends on that.
                        while ((line = file.ReadLine()) != null)
                        {
                            sb.AppendLine(line);
                        }
                    }
                    // The first seven characters are skipped before the rest is decrypted. A file
                    // shorter than seven characters throws ArgumentOutOfRangeException, which is
                    // not caught here.
                    line = C_Encrypt.DecryptBase64(sb.ToString(7, sb.Length - 7), CryptoKey);
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        bool StartDetect_OSDControl_OnlineData = false;
                        // Only lines after the "[Ti5]" header are collected, and collecting stops
                        // at the next line that contains "[". That line is not added to the
                        // list. Lines are split on "\r\n" only, matching what AppendLine wrote
                        // above.
                        foreach (string SubStr in new List<string>(line.Split(new[] { "\r\n" }, StringSplitOptions.None).ToList()))
                        {
                            if (StartDetect_OSDControl_OnlineData)
                            {
                                if (SubStr.IndexOf("[") > -1) { break; }
                                List_OSDControl_OnlineData.Add(SubStr);
                            }
                            if (SubStr.IndexOf("[Ti5]") > -1) { StartDetect_OSDControl_OnlineData = true; }
                        }
                    }
                    // If decryption gave blank text or no "[Ti5]" lines were found, the backup
                    // records are used instead.
                    if (List_OSDControl_OnlineData.Count == 0)
                    {
                        List_OSDControl_OnlineData.Clear();
                        // A new list is built from the backup, so later changes to
                        // List_OSDControl_OnlineData leave List_OSDControl_OnlineData_Backup
                        // untouched.
                        List_OSDControl_OnlineData = new List<string>(List_OSDControl_OnlineData_Backup);
                    }
                }
                else
                {
                    List_OSDControl_OnlineData.Clear();
                    // A missing file falls back to a copy of the backup list in the same way.
                    List_OSDControl_OnlineData = new List<string>(List_OSDControl_OnlineData_Backup);
                }
            }
            #endregion
        }
    }
}
