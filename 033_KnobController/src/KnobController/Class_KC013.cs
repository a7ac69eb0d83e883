/*
 * Wires the knob-driven menu graph by setting the NextMenu, previousMenu, RightMenu and LeftMenu
 * links on MenuItem objects. Each MenuInit_ method links one feature's items. Some features use
 * fixed pairs, some use two-way rings, and some use items that loop back to themselves.
 * MenuInit_Origin builds the top ring from whichever level-1 items are enabled when it runs, so
 * IsEnabled must be set before it is called, and it must be called again for later changes to
 * show. Two static helpers send an AI engine command or a gaming-mode payload through C_Client and
 * log any exception instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.IO;
using System.Reflection;
using System.Timers;
using Microsoft.Win32;
using Newtonsoft.Json;
using CS_CommonAPI;
using Online_GameDataV2 = UC_Dynamic.Online_GameDataV2;

namespace KnobController
{
    public partial class Class_KC013
    {
        /// <summary>
        /// Each Class_KC013 instance owns its own menu graph.
        /// </summary>
        public MainMenu mainMenu = new MainMenu();

        public partial class MainMenu
        {
            private const string ImageName_MacroKey1 = "210_MacroKey_Key1";
            private const string ImageName_MacroKey2 = "220_MacroKey_Key2";
            private const string ImageName_MacroKey3 = "230_MacroKey_Key3";
            private const string ImageName_MacroKey4 = "240_MacroKey_Key4";
            private const string ImageName_MacroKey5 = "250_MacroKey_Key5";
            private const int MaxStyleNumber = 21;
            private const int MaxStyleNumber_Sync = 12;
            private const int OSDControl_MaxModeNumber = 10;
            private const int OSDControl_ModeStyleGame_ModeItemNumber = 6;
            private const int OSDControl_ModeStylePro_ModeItemNumber = 10;
            private const int OSDControl_ScreenAssistance_ModeItemNumber = 13;
            private const int OSDControl_SmartCrosshair_ModeItemNumber = 8;
            private const int OSDControl_InputSource_ModeItemNumber = 4;
            private const int OSDControl_NightVersion_ModeItemNumber = 5;
            private const int OSDControl_ResponseTime_ModeItemNumber = 3;

            /// <summary>
            /// Restores the saved minute count and then links the countdown items. Start, Pause and
            /// Continue form a toggle whose back step always leads to Stop. Stop returns to the
            /// centre setting item.
            /// </summary>
            private void MenuInit_CountDownTimer()
            {
                // The existence check leaves SettingTime_Minute at its current value when no saved
                // value is present, rather than reading a missing key.
                if (CRegistry.IsKeyNameExist(DataCenter.Path_Reg_KC013, "CountDownTimer_Minute"))
                    SettingTime_Minute = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "CountDownTimer_Minute");

                Menu_CountDownTimer.NextMenu = Menu_CountDownTimer_Transition;
                Menu_CountDownTimer.previousMenu = Menu_Origin;

                // Transition items only get a NextMenu here; their other links are left as they
                // were.
                Menu_CountDownTimer_Transition.NextMenu = Menu_CountDownTimer_SettingTime_Center;

                Menu_CountDownTimer_SettingTime_Center.NextMenu = Menu_CountDownTimer_Start;
                Menu_CountDownTimer_SettingTime_Center.previousMenu = Menu_CountDownTimer;
                Menu_CountDownTimer_SettingTime_Center.RightMenu = Menu_CountDownTimer_SettingTime_Plus;
                Menu_CountDownTimer_SettingTime_Center.LeftMenu = Menu_CountDownTimer_SettingTime_Minus;

                // Plus and Minus use the same side links as Center: right always leads to Plus and
                // left always to Minus, so each turn direction keeps selecting the same item.
                Menu_CountDownTimer_SettingTime_Plus.NextMenu = Menu_CountDownTimer_Start;
                Menu_CountDownTimer_SettingTime_Plus.previousMenu = Menu_CountDownTimer;
                Menu_CountDownTimer_SettingTime_Plus.RightMenu = Menu_CountDownTimer_SettingTime_Plus;
                Menu_CountDownTimer_SettingTime_Plus.LeftMenu = Menu_CountDownTimer_SettingTime_Minus;

                Menu_CountDownTimer_SettingTime_Minus.NextMenu = Menu_CountDownTimer_Start;
                Menu_CountDownTimer_SettingTime_Minus.previousMenu = Menu_CountDownTimer;
                Menu_CountDownTimer_SettingTime_Minus.RightMenu = Menu_CountDownTimer_SettingTime_Plus;
                Menu_CountDownTimer_SettingTime_Minus.LeftMenu = Menu_CountDownTimer_SettingTime_Minus;

                // Start leads to Pause and Pause to Continue, while Continue leads back to Pause,
                // so repeated presses alternate between Pause and Continue.
                Menu_CountDownTimer_Start.NextMenu = Menu_CountDownTimer_Pause;
                Menu_CountDownTimer_Start.previousMenu = Menu_CountDownTimer_Stop;
                Menu_CountDownTimer_Start.RightMenu = Menu_CountDownTimer_Pause;
                Menu_CountDownTimer_Start.LeftMenu = Menu_CountDownTimer_Pause;

                // Stop sends every direction except back to the centre setting item, so the time
                // can be set again before restarting.
                Menu_CountDownTimer_Stop.NextMenu = Menu_CountDownTimer_SettingTime_Center;
                Menu_CountDownTimer_Stop.previousMenu = Menu_CountDownTimer;
                Menu_CountDownTimer_Stop.RightMenu = Menu_CountDownTimer_SettingTime_Center;
                Menu_CountDownTimer_Stop.LeftMenu = Menu_CountDownTimer_SettingTime_Center;

                Menu_CountDownTimer_Pause.NextMenu = Menu_CountDownTimer_Continue;
                Menu_CountDownTimer_Pause.previousMenu = Menu_CountDownTimer_Stop;
                Menu_CountDownTimer_Pause.RightMenu = Menu_CountDownTimer_Continue;
                Menu_CountDownTimer_Pause.LeftMenu = Menu_CountDownTimer_Continue;

                Menu_CountDownTimer_Continue.NextMenu = Menu_CountDownTimer_Pause;
                Menu_CountDownTimer_Continue.previousMenu = Menu_CountDownTimer_Stop;
                Menu_CountDownTimer_Continue.RightMenu = Menu_CountDownTimer_Pause;
                Menu_CountDownTimer_Continue.LeftMenu = Menu_CountDownTimer_Pause;
            }
            /// <summary>
            /// Apply gets only a back link here; no NextMenu is assigned to it in this method.
            /// </summary>
            private void MenuInit_FreeUpMemory()
            {
                Menu_FreeUpMemory.NextMenu = Menu_FreeUpMemory_Transition;
                Menu_FreeUpMemory.previousMenu = Menu_Origin;

                Menu_FreeUpMemory_Transition.NextMenu = Menu_FreeUpMemory_Apply;

                Menu_FreeUpMemory_Apply.previousMenu = Menu_FreeUpMemory;
            }
            /// <summary>
            /// Initializes PlatformInfo on first use, then sends the enable or disable command for
            /// the AI engine component. IsAIEngineOn is recorded only after the send returns. If
            /// the send throws, the catch logs the error and IsAIEngineOn keeps its old value.
            /// </summary>
            internal static void Set_AIEngine_Switch(bool bAIEngine_OnOff)
            {
                try
                {
                    if (DataCenter.PlatformInfo == null)
                        Common_API.PlatformInfo_Init();

                    if (bAIEngine_OnOff)
                    {
                        C_Client.SendData(DataCenter.ComponentID_AIEngine, DataCenter.CMD_Master_Enabled);
                        Class_API.Class_Log.Print($"{MethodBase.GetCurrentMethod().Name} : Turn on AI Engine");
                    }
                    else
                    {
                        C_Client.SendData(DataCenter.ComponentID_AIEngine, DataCenter.CMD_Master_Disabled);
                        Class_API.Class_Log.Print($"{MethodBase.GetCurrentMethod().Name} : Turn off AI Engine");
                    }

                    // Placed after SendData so that the flag changes only when no exception came
                    // first.
                    IsAIEngineOn = bAIEngine_OnOff;
                }
                catch (Exception ex)
                {
                    Class_API.Class_Log.Print($"{MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
                }
            }
            /// <summary>
            /// From Switch, a press or a turn in either direction goes to Apply. Apply points to
            /// itself on press and turns, so only a back step leaves it.
            /// </summary>
            private void MenuInit_AIEngine()
            {
                Menu_AIEngine.NextMenu = Menu_AIEngine_Switch;
                Menu_AIEngine.previousMenu = Menu_Origin;

                Menu_AIEngine_Switch.NextMenu = Menu_AIEngine_Apply;
                Menu_AIEngine_Switch.previousMenu = Menu_AIEngine;
                Menu_AIEngine_Switch.RightMenu = Menu_AIEngine_Apply;
                Menu_AIEngine_Switch.LeftMenu = Menu_AIEngine_Apply;

                Menu_AIEngine_Apply.NextMenu = Menu_AIEngine_Apply;
                Menu_AIEngine_Apply.previousMenu = Menu_AIEngine;
                Menu_AIEngine_Apply.RightMenu = Menu_AIEngine_Apply;
                Menu_AIEngine_Apply.LeftMenu = Menu_AIEngine_Apply;
            }
            /// <summary>
            /// Links the four or five audio profiles into a ring in the order Music, Gaming, Movie,
            /// Communication and then Smart. Smart is included only when the registry ProfileList
            /// text contains "Smart", compared case-insensitively.
            /// </summary>
            private void MenuInit_Obnenex()
            {
                bool hasSmartMode = Common_API.GetRegKey_String(DataCenter.Path_Reg_Obnenex, "ProfileList").IndexOf("Smart", StringComparison.InvariantCultureIgnoreCase) >= 0;

                Menu_Obnenex.NextMenu = Menu_Obnenex_Transition;
                Menu_Obnenex.previousMenu = Menu_Origin;

                Menu_Obnenex_Transition.NextMenu = Menu_Obnenex_Music;

                Menu_Obnenex_Music.NextMenu = Menu_Obnenex_Music_Apply;
                Menu_Obnenex_Music.previousMenu = Menu_Obnenex;
                Menu_Obnenex_Music.RightMenu = Menu_Obnenex_Gaming;
                // Without Smart, turning left from Music wraps to Communication. The cast gives
                // both branches of the conditional the common type MenuItem.
                Menu_Obnenex_Music.LeftMenu = (!hasSmartMode) ? (MenuItem)Menu_Obnenex_Communication : Menu_Obnenex_Smart;

                Menu_Obnenex_Gaming.NextMenu = Menu_Obnenex_Gaming_Apply;
                Menu_Obnenex_Gaming.previousMenu = Menu_Obnenex;
                Menu_Obnenex_Gaming.RightMenu = Menu_Obnenex_Movie;
                Menu_Obnenex_Gaming.LeftMenu = Menu_Obnenex_Music;

                Menu_Obnenex_Movie.NextMenu = Menu_Obnenex_Movie_Apply;
                Menu_Obnenex_Movie.previousMenu = Menu_Obnenex;
                Menu_Obnenex_Movie.RightMenu = Menu_Obnenex_Communication;
                Menu_Obnenex_Movie.LeftMenu = Menu_Obnenex_Gaming;

                Menu_Obnenex_Communication.NextMenu = Menu_Obnenex_Communication_Apply;
                Menu_Obnenex_Communication.previousMenu = Menu_Obnenex;
                // Without Smart, turning right from Communication wraps to Music. Smart's own
                // links are still set below but nothing else points to it.
                Menu_Obnenex_Communication.RightMenu = (!hasSmartMode) ? (MenuItem)Menu_Obnenex_Music : Menu_Obnenex_Smart;
                Menu_Obnenex_Communication.LeftMenu = Menu_Obnenex_Movie;

                Menu_Obnenex_Smart.NextMenu = Menu_Obnenex_Smart_Apply;
                Menu_Obnenex_Smart.previousMenu = Menu_Obnenex;
                Menu_Obnenex_Smart.RightMenu = Menu_Obnenex_Music;
                Menu_Obnenex_Smart.LeftMenu = Menu_Obnenex_Communication;

                // Every Apply item returns to the Obnenex entry on both a press and a back step.
                Menu_Obnenex_Music_Apply.NextMenu = Menu_Obnenex;
                Menu_Obnenex_Music_Apply.previousMenu = Menu_Obnenex;

                Menu_Obnenex_Gaming_Apply.NextMenu = Menu_Obnenex;
                Menu_Obnenex_Gaming_Apply.previousMenu = Menu_Obnenex;

                Menu_Obnenex_Movie_Apply.NextMenu = Menu_Obnenex;
                Menu_Obnenex_Movie_Apply.previousMenu = Menu_Obnenex;

                Menu_Obnenex_Communication_Apply.NextMenu = Menu_Obnenex;
                Menu_Obnenex_Communication_Apply.previousMenu = Menu_Obnenex;

                Menu_Obnenex_Smart_Apply.NextMenu = Menu_Obnenex;
                Menu_Obnenex_Smart_Apply.previousMenu = Menu_Obnenex;
            }
            /// <summary>
            /// Links the five scenario items into a wrap-around ring, and each item's Apply step
            /// leads back to the Scenario entry.
            /// </summary>
            private void MenuInit_Scenario()
            {
                Menu_Scenario.NextMenu = Menu_Scenario_Transition;
                Menu_Scenario.previousMenu = Menu_Origin;

                Menu_Scenario_Transition.NextMenu = Menu_Scenario_None;

                Menu_Scenario_None.NextMenu = Menu_Scenario_None_Apply;
                Menu_Scenario_None.previousMenu = Menu_Scenario;

                Menu_Scenario_Extreme.NextMenu = Menu_Scenario_Extreme_Apply;
                Menu_Scenario_Extreme.previousMenu = Menu_Scenario;

                Menu_Scenario_Balanced.NextMenu = Menu_Scenario_Balanced_Apply;
                Menu_Scenario_Balanced.previousMenu = Menu_Scenario;

                Menu_Scenario_Silent.NextMenu = Menu_Scenario_Silent_Apply;
                Menu_Scenario_Silent.previousMenu = Menu_Scenario;

                Menu_Scenario_Customize.NextMenu = Menu_Scenario_Customize_Apply;
                Menu_Scenario_Customize.previousMenu = Menu_Scenario;

                List<MenuItem> safeList = new List<MenuItem>();
                safeList.Add(Menu_Scenario_None);
                safeList.Add(Menu_Scenario_Extreme);
                safeList.Add(Menu_Scenario_Balanced);
                safeList.Add(Menu_Scenario_Silent);
                safeList.Add(Menu_Scenario_Customize);

                // Index arithmetic wraps at both ends: with 5 items, i=0 gets previous=4
                // (Customize) and i=4 gets next=0 (None).
                for (int i = 0; i < safeList.Count; i++)
                {
                    int previous = i - 1 < 0 ? safeList.Count - 1 : i - 1;
                    int next = i + 1 >= safeList.Count ? 0 : i + 1;

                    safeList[i].LeftMenu = safeList[previous];
                    safeList[i].RightMenu = safeList[next];
                }

                Menu_Scenario_None_Apply.NextMenu = Menu_Scenario;
                Menu_Scenario_None_Apply.previousMenu = Menu_Scenario;

                Menu_Scenario_Extreme_Apply.NextMenu = Menu_Scenario;
                Menu_Scenario_Extreme_Apply.previousMenu = Menu_Scenario;

                Menu_Scenario_Balanced_Apply.NextMenu = Menu_Scenario;
                Menu_Scenario_Balanced_Apply.previousMenu = Menu_Scenario;

                Menu_Scenario_Silent_Apply.NextMenu = Menu_Scenario;
                Menu_Scenario_Silent_Apply.previousMenu = Menu_Scenario;

                Menu_Scenario_Customize_Apply.NextMenu = Menu_Scenario;
                Menu_Scenario_Customize_Apply.previousMenu = Menu_Scenario;
            }
            /// <summary>
            /// Menu_None points to itself in every direction, so it never leads anywhere. The
            /// method then builds the top-level ring from enabled items and links Origin and the
            /// two volume-origin items to its first entry.
            /// </summary>
            private void MenuInit_Origin()
            {
                Menu_None.isBackToScreenSaver = false;
                Menu_None.NextMenu = Menu_None;
                Menu_None.previousMenu = Menu_None;
                Menu_None.RightMenu = Menu_None;
                Menu_None.LeftMenu = Menu_None;

                List<MenuItem> safeList = new List<MenuItem>();
                // Scans level-1 values from Menu_MysticLight's level up to, but not including,
                // OSDControl_ScreenAssistance. GetHashCode on an int-based enum returns its
                // underlying integer value.
                for (int i = Menu_MysticLight.menuIndex.Level1; i < Enum_Menu_Level1_All.OSDControl_ScreenAssistance.GetHashCode(); i++)
                {
                    // The lookup finds an item only if the dictionary key uses this exact text,
                    // with the same field order and no spaces.
                    string key = "{\"Level1\":" + i + ",\"Level2\":0,\"Level3\":0,\"Level4\":0}";
                    // The empty catch skips any value that has no entry, such as a missing key,
                    // and disabled items are also left out.
                    try { if (MenuItem_AllMenus[key].IsEnabled) safeList.Add(MenuItem_AllMenus[key]); } catch { }
                }

                // Moves Scenario in front of the first item whose level is above FreeUpMemory. For
                // example, with FreeUpMemory at 7 and levels [2, 8, 9, 5=Scenario], index 1 (value
                // 8) matches. Scenario is removed from index 3 and inserted at 1, giving [2, 5, 8,
                // 9]. If no item is above FreeUpMemory, the list is unchanged.
                for (int i = 0; i < safeList.Count; i++)
                    if (safeList[i].menuIndex.Level1 == Enum_Menu_Level1_All.Scenario.GetHashCode())
                    {
                        MenuItem scenario = safeList[i];
                        int remove_index = i;
                        for (int newInsert_index = 0; newInsert_index < safeList.Count; newInsert_index++)
                        {
                            if (safeList[newInsert_index].menuIndex.Level1 > Enum_Menu_Level1_All.FreeUpMemory.GetHashCode())
                            {
                                safeList.RemoveAt(remove_index);
                                safeList.Insert(newInsert_index, scenario);
                                break;
                            }
                        }
                        // Stops after the first Scenario entry whether or not it was moved.
                        break;
                    }

                // This uses the same wrap-around linking as the scenario ring. With a single item,
                // that item becomes its own left and right neighbour.
                for (int i = 0; i < safeList.Count; i++)
                {
                    int previous = i - 1 < 0 ? safeList.Count - 1 : i - 1;
                    int next = i + 1 >= safeList.Count ? 0 : i + 1;

                    safeList[i].LeftMenu = safeList[previous];
                    safeList[i].RightMenu = safeList[next];
                }

                // Pressing or stepping back from Origin enters the ring at its first item. With no
                // enabled items, Origin and both volume items point back to Origin instead.
                if (safeList.Count > 0)
                {
                    Menu_Origin.NextMenu = safeList[0];
                    Menu_Origin.previousMenu = safeList[0];

                    Menu_Volume_Plus_Origin.NextMenu = safeList[0];
                    Menu_Volume_Minus_Origin.NextMenu = safeList[0];
                }
                else
                {
                    Menu_Origin.NextMenu = Menu_Origin;
                    Menu_Origin.previousMenu = Menu_Origin;

                    Menu_Volume_Plus_Origin.NextMenu = Menu_Origin;
                    Menu_Volume_Minus_Origin.NextMenu = Menu_Origin;
                }

                // Turning at Origin goes to the volume transitions, not into the feature ring.
                Menu_Origin.RightMenu = Menu_Volume_Plus_Origin_Transition;
                Menu_Origin.LeftMenu = Menu_Volume_Minus_Origin_Transition;

                // Clearing only empties the local list; the links already assigned stay in place.
                safeList.Clear();
            }
            /// <summary>
            /// From PlayPause, turning right selects NextTrack and turning left selects PrevTrack;
            /// each of these keeps itself selected when turned the same way again. A press on any
            /// of the three goes to PlayPause_Apply, which keeps the same side links and points to
            /// itself on press.
            /// </summary>
            private void MenuInit_MusicSwitch()
            {
                Menu_MusicSwitch.NextMenu = Menu_MusicSwitch_Transition;
                Menu_MusicSwitch.previousMenu = Menu_Origin;

                Menu_MusicSwitch_Transition.NextMenu = Menu_MusicSwitch_PlayPause;

                Menu_MusicSwitch_PlayPause.NextMenu = Menu_MusicSwitch_PlayPause_Apply;
                Menu_MusicSwitch_PlayPause.previousMenu = Menu_MusicSwitch;
                Menu_MusicSwitch_PlayPause.RightMenu = Menu_MusicSwitch_NextTrack;
                Menu_MusicSwitch_PlayPause.LeftMenu = Menu_MusicSwitch_PrevTrack;

                Menu_MusicSwitch_PlayPause_Apply.NextMenu = Menu_MusicSwitch_PlayPause_Apply;
                Menu_MusicSwitch_PlayPause_Apply.previousMenu = Menu_MusicSwitch;
                Menu_MusicSwitch_PlayPause_Apply.RightMenu = Menu_MusicSwitch_NextTrack;
                Menu_MusicSwitch_PlayPause_Apply.LeftMenu = Menu_MusicSwitch_PrevTrack;

                Menu_MusicSwitch_NextTrack.NextMenu = Menu_MusicSwitch_PlayPause_Apply;
                Menu_MusicSwitch_NextTrack.previousMenu = Menu_MusicSwitch;
                Menu_MusicSwitch_NextTrack.RightMenu = Menu_MusicSwitch_NextTrack;
                Menu_MusicSwitch_NextTrack.LeftMenu = Menu_MusicSwitch_PrevTrack;

                Menu_MusicSwitch_PrevTrack.NextMenu = Menu_MusicSwitch_PlayPause_Apply;
                Menu_MusicSwitch_PrevTrack.previousMenu = Menu_MusicSwitch;
                Menu_MusicSwitch_PrevTrack.RightMenu = Menu_MusicSwitch_NextTrack;
                Menu_MusicSwitch_PrevTrack.LeftMenu = Menu_MusicSwitch_PrevTrack;
            }

            public MenuItem CurrentMenu;
            public MenuItem LastLevel1Menu;
            public bool KnobEventOnOff;

            private System.Threading.TimerCallback callback;
            private System.Threading.Timer Timer_5s;

            /// <summary>
            /// Serializes an Online_GameDataV2 with only Enabled set to JSON and encodes it as
            /// UTF-8. The result goes after a fixed two-byte header and is sent to the gaming-mode
            /// component. Any exception is logged with the file name from the current stack frame
            /// and is not rethrown.
            /// </summary>
            internal static void SetGameData_GamingMode(bool bGamingMode_Status)
            {
                try
                {
                    Online_GameDataV2 g = new Online_GameDataV2();
                    g.Enabled = bGamingMode_Status;

                    byte[] char_temp = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<Online_GameDataV2>(g));
                    byte[] temp = new byte[] { 0x00, 0x02 };
                    // Resize keeps the two header bytes and adds zeroed room for the JSON. For
                    // example, a 20-byte JSON gives a 22-byte array with the JSON copied in
                    // starting at index 2.
                    Array.Resize(ref temp, temp.Length + char_temp.Length);
                    Array.Copy(char_temp, 0, temp, 2, char_temp.Length);

                    C_Client.SendData(DataCenter.ComponentID_GamingMode, temp);
                }
                catch (Exception ex1)
                {
                    Class_API.Class_Log.Print($"{Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex1.ToString()}");
                }
            }
            /// <summary>
            /// Uses the same shape as the AI engine menu: from Switch, any press or turn goes to
            /// Apply, and Apply loops to itself until a back step returns to the Game Mode entry.
            /// </summary>
            private void MenuInit_GameMode()
            {
                Menu_GameMode.NextMenu = Menu_GameMode_Switch;
                Menu_GameMode.previousMenu = Menu_Origin;

                Menu_GameMode_Switch.NextMenu = Menu_GameMode_Apply;
                Menu_GameMode_Switch.previousMenu = Menu_GameMode;
                Menu_GameMode_Switch.RightMenu = Menu_GameMode_Apply;
                Menu_GameMode_Switch.LeftMenu = Menu_GameMode_Apply;

                Menu_GameMode_Apply.NextMenu = Menu_GameMode_Apply;
                Menu_GameMode_Apply.previousMenu = Menu_GameMode;
                Menu_GameMode_Apply.RightMenu = Menu_GameMode_Apply;
                Menu_GameMode_Apply.LeftMenu = Menu_GameMode_Apply;
            }
        }
    }
}
