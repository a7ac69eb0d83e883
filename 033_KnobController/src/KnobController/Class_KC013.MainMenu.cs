/*
 * Defines the main-menu items for the knob device. Each item overrides MenuTask(Device) to do
 * three things: stop the device's running thread, play an image-sequence animation from a folder,
 * and perform an action. The actions are applying a monitor OSD setting, sending a media key,
 * stepping the system volume, or toggling the gaming-mode registry flag. Items are placed in the
 * menu tree by four-level MenuItem_Index values and steer navigation through isGoToNextMenu,
 * isGoToSpecialMenu, isGoToPreviousMenu and isBackToScreenSaver. MenuItem_Origin consumes pending
 * OSD choices held in shared Current_* fields and then resets them to -1. The volume items share
 * per-instance flags with a background task that plays an end animation once turning pauses.
 */
#pragma warning disable IDE1006 // 命名樣式
using Class_API;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace KnobController
{
    public partial class Class_KC013
    {
        #region MainMenu Define
        /// <summary>
        /// <para>【MainMenu】</para>
        /// <para>Create Date : 2022/1/11</para>
        /// </summary>
        public partial class MainMenu
        {
            // 監視器主選單
            public partial class MenuItem_Origin : MenuItem
            {
                /// <summary>
                /// Applies at most one pending OSD choice to the monitor selected by
                /// Current_OSDMoinitor, then clears all pending choices and returns to the screen
                /// saver. The branches are checked in order: game mode, pro mode, night vision,
                /// response time. Only the first field that is greater than zero is applied, so a
                /// pending pro mode is ignored while a game mode is also pending.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // Current_OSDMoinitor is 1-based, so every OSDControl call and
                    // List_MonitorItem lookup below uses Current_OSDMoinitor - 1 as the index.
                    if (Current_GameMode > 0)
                    {
                        int nowGamemode;
                        // GetCommand reports through its return value whether the current value
                        // could be read. If the read fails, nothing is written and no UI refresh
                        // is sent.
                        if (OSDControl.GetCommand(OSDControl.CMD.GameMode, out nowGamemode, Current_OSDMoinitor - 1)) // 0:FPS , 1:RTS , 2:RPG , 3:3D , 4:Movie , 5:Standard
                        {
                            // Maps the menu choice 1..6 to the OSD value and writes it only when
                            // the monitor is not already there. For example, Current_GameMode 2
                            // writes 0 unless nowGamemode is already 0. A choice outside 1..6
                            // writes nothing.
                            switch (Current_GameMode)
                            {
                                case 1: if (nowGamemode != 5) { OSDControl.SetCommand(OSDControl.CMD.GameMode, 5, Current_OSDMoinitor - 1); } break;
                                case 2: if (nowGamemode != 0) { OSDControl.SetCommand(OSDControl.CMD.GameMode, 0, Current_OSDMoinitor - 1); } break;
                                case 3: if (nowGamemode != 1) { OSDControl.SetCommand(OSDControl.CMD.GameMode, 1, Current_OSDMoinitor - 1); } break;
                                case 4: if (nowGamemode != 3) { OSDControl.SetCommand(OSDControl.CMD.GameMode, 3, Current_OSDMoinitor - 1); } break;
                                case 5: if (nowGamemode != 4) { OSDControl.SetCommand(OSDControl.CMD.GameMode, 4, Current_OSDMoinitor - 1); } break;
                                case 6: if (nowGamemode != 2) { OSDControl.SetCommand(OSDControl.CMD.GameMode, 2, Current_OSDMoinitor - 1); } break;
                            }
                            // The TrueColor component is told to refresh whenever the read
                            // succeeded, even if no write was needed.
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID_TrueColor, DataCenter.CMD_TrueColor_RefreshUI);
                        }
                    }
                    else if (Current_ProMode > 0)
                    {
                        int nowPromode;
                        // Picks which command to read. ProMode is used for OSDModeType 0 or
                        // ModelIndex 63, and ProMode_Creator for everything else. The same monitor
                        // entry then decides which mapping table applies below.
                        if (OSDControl.GetCommand(List_MonitorItem[Current_OSDMoinitor - 1].OSDModeType == 0 || List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, out nowPromode, Current_OSDMoinitor - 1))
                        {
                            // OSDModeType selects one of three choice-to-value tables. Any other
                            // type writes nothing but still triggers the refresh at the end.
                            switch (List_MonitorItem[Current_OSDMoinitor - 1].OSDModeType)
                            {
                                case 0:
                                    // Choices 8, 9 and 10 reuse the values of choices 2, 3 and 4.
                                    // For example, Current_ProMode 9 writes 2 unless nowPromode is
                                    // already 2.
                                    switch (Current_ProMode)  // 1:Adaptive-Sync / 2:FreeSync / 3:FreeSync Premium / 4:FreeSync Premium Pro / 5:G-Sync / 6:G-Sync Compatible / 7:G-Sync Ultimate / 8:Auto / 9:PC / 10:Player/Tv
                                    {
                                        case 1:
                                            if (nowPromode != 0) OSDControl.SetCommand(OSDControl.CMD.ProMode, 0, Current_OSDMoinitor - 1);
                                            break;
                                        case 2:
                                            if (nowPromode != 1) OSDControl.SetCommand(OSDControl.CMD.ProMode, 1, Current_OSDMoinitor - 1);
                                            break;
                                        case 3:
                                            if (nowPromode != 2) OSDControl.SetCommand(OSDControl.CMD.ProMode, 2, Current_OSDMoinitor - 1);
                                            break;
                                        case 4:
                                            if (nowPromode != 3) OSDControl.SetCommand(OSDControl.CMD.ProMode, 3, Current_OSDMoinitor - 1);
                                            break;
                                        case 5:
                                            if (nowPromode != 4) OSDControl.SetCommand(OSDControl.CMD.ProMode, 4, Current_OSDMoinitor - 1);
                                            break;
                                        case 6:
                                            if (nowPromode != 5) OSDControl.SetCommand(OSDControl.CMD.ProMode, 5, Current_OSDMoinitor - 1);
                                            break;
                                        case 7:
                                            // The skip check always compares against 6, but the
                                            // written value is 5 for ModelIndex 128 or 100 and 6
                                            // for every other model.
                                            if (nowPromode != 6) OSDControl.SetCommand(OSDControl.CMD.ProMode, List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 128 || List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 100 ? 5 : 6, Current_OSDMoinitor - 1);  // ModelIndex : 128 is SDAA73X , 100 is SBVS73U 
                                            break;
                                        case 8:
                                            if (nowPromode != 1) OSDControl.SetCommand(OSDControl.CMD.ProMode, 1, Current_OSDMoinitor - 1);
                                            break;
                                        case 9:
                                            if (nowPromode != 2) OSDControl.SetCommand(OSDControl.CMD.ProMode, 2, Current_OSDMoinitor - 1);
                                            break;
                                        case 10:
                                            if (nowPromode != 3) OSDControl.SetCommand(OSDControl.CMD.ProMode, 3, Current_OSDMoinitor - 1);
                                            break;
                                    }
                                    break;
                                case 1:
                                    // Both the read at the top and these writes use ProMode for
                                    // ModelIndex 63 and ProMode_Creator otherwise, so the value
                                    // compared and the value written refer to the same command.
                                    // Choices 4 and 9 both write 5.
                                    switch (Current_ProMode)  // 1:Auto / 2:Movie / 3:FPS / 4:Competition / 5:Comfort / 6:Eco-Saving / 7:Hi Brightness / 8:Standard / 9:RTS
                                    {
                                        case 1:
                                            if (nowPromode != 0) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 0, Current_OSDMoinitor - 1);
                                            break;
                                        case 2:
                                            // Example: Current_ProMode 2 writes 8 unless the
                                            // monitor already reports 8.
                                            if (nowPromode != 8) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 8, Current_OSDMoinitor - 1);
                                            break;
                                        case 3:
                                            if (nowPromode != 4) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 4, Current_OSDMoinitor - 1);
                                            break;
                                        case 4:
                                            if (nowPromode != 5) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 5, Current_OSDMoinitor - 1);
                                            break;
                                        case 5:
                                            if (nowPromode != 3) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 3, Current_OSDMoinitor - 1);
                                            break;
                                        case 6:
                                            if (nowPromode != 1) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 1, Current_OSDMoinitor - 1);
                                            break;
                                        case 7:
                                            if (nowPromode != 2) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 2, Current_OSDMoinitor - 1);
                                            break;
                                        case 8:
                                            if (nowPromode != 6) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 6, Current_OSDMoinitor - 1);
                                            break;
                                        case 9:
                                            if (nowPromode != 5) OSDControl.SetCommand(List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 5, Current_OSDMoinitor - 1);
                                            break;
                                    }
                                    break;
                                case 2:
                                    // This table writes ProMode for every model, whichever command
                                    // was read above.
                                    switch (Current_ProMode)  // 1:P1/P2 / 2:Auto / 3:P7/P8 / 4:P3/P4 / 5:P5/P6 / 6:P2/P3/P5 / 7:P4
                                    {
                                        case 1:
                                            // For ModelIndex 134 or 133, choices 1 to 5 write 1,
                                            // 3, 4, 5 and 2 respectively; other models get 0, 9,
                                            // 5, 6 and 3. The skip check always uses the second
                                            // set of values.
                                            if (nowPromode != 0) OSDControl.SetCommand(OSDControl.CMD.ProMode, List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 134 || List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 133 ? 1 : 0, Current_OSDMoinitor - 1);
                                            break;
                                        case 2:
                                            if (nowPromode != 9) OSDControl.SetCommand(OSDControl.CMD.ProMode, List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 134 || List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 133 ? 3 : 9, Current_OSDMoinitor - 1);
                                            break;
                                        case 3:
                                            if (nowPromode != 5) OSDControl.SetCommand(OSDControl.CMD.ProMode, List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 134 || List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 133 ? 4 : 5, Current_OSDMoinitor - 1);
                                            break;
                                        case 4:
                                            if (nowPromode != 6) OSDControl.SetCommand(OSDControl.CMD.ProMode, List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 134 || List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 133 ? 5 : 6, Current_OSDMoinitor - 1);
                                            break;
                                        case 5:
                                            if (nowPromode != 3) OSDControl.SetCommand(OSDControl.CMD.ProMode, List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 134 || List_MonitorItem[Current_OSDMoinitor - 1].ModelIndex == 133 ? 2 : 3, Current_OSDMoinitor - 1);
                                            break;
                                        case 6:
                                            // Choices 6 and 7 write 1 and 2 on every model.
                                            if (nowPromode != 1) OSDControl.SetCommand(OSDControl.CMD.ProMode, 1, Current_OSDMoinitor - 1);
                                            break;
                                        case 7:
                                            if (nowPromode != 2) OSDControl.SetCommand(OSDControl.CMD.ProMode, 2, Current_OSDMoinitor - 1);
                                            break;
                                    }
                                    break;
                            }
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID_TrueColor, DataCenter.CMD_TrueColor_RefreshUI);
                        }
                    }
                    else if (Current_OSDNightVersion > 0)
                    {
                        int nowNightVersion;
                        if (OSDControl.GetCommand(OSDControl.CMD.NightVision, out nowNightVersion, Current_OSDMoinitor - 1))
                        {
                            // Defaults to 0, so a choice above 5 is treated like choice 1. Choices
                            // 1..5 map to n - 1; for example, Current_OSDNightVersion 3 becomes 2.
                            int chageNightVersion = 0;
                            switch (Current_OSDNightVersion)
                            {
                                case 1: chageNightVersion = 0; break;
                                case 2: chageNightVersion = 1; break;
                                case 3: chageNightVersion = 2; break;
                                case 4: chageNightVersion = 3; break;
                                case 5: chageNightVersion = 4; break;
                            }
                            // Writes only on a change. This branch and the response-time branch
                            // send no TrueColor refresh, unlike the game and pro mode branches.
                            if (chageNightVersion != nowNightVersion)
                            {
                                OSDControl.SetCommand(OSDControl.CMD.NightVision, chageNightVersion, Current_OSDMoinitor - 1);
                            }
                        }
                    }
                    else if (Current_OSDResponseTime > 0)
                    {
                        int nowResponsetime;
                        if (OSDControl.GetCommand(OSDControl.CMD.ResponseTime, out nowResponsetime, Current_OSDMoinitor - 1))
                        {
                            // Same scheme as night vision: choices 1..3 map to 0..2, and any
                            // higher choice falls back to 0.
                            int chageResponsetime = 0;
                            switch (Current_OSDResponseTime)  // 1:Off / 2:Fast / 3:Faster
                            {
                                case 1: chageResponsetime = 0; break;
                                case 2: chageResponsetime = 1; break;
                                case 3: chageResponsetime = 2; break;
                            }
                            if (chageResponsetime != nowResponsetime)
                                OSDControl.SetCommand(OSDControl.CMD.ResponseTime, chageResponsetime, Current_OSDMoinitor - 1);
                        }
                    }
                    // Runs whether or not any read or write succeeded. Clearing every pending
                    // choice to -1 means the next MenuTask call applies nothing until a new choice
                    // is stored.
                    Current_OSDMoinitor = -1;
                    Current_GameMode = -1;
                    Current_ProMode = -1;
                    Current_OSDNightVersion = -1;
                    Current_OSDResponseTime = -1;
                    isOSDMode_ProMode = false;
                    // The Animate switch is set before SwitchMode_ScreenSaver is called, so it is
                    // already true when the screen-saver mode starts.
                    Device.Dictionary_HWMonitorSwitch["Animate"] = true;
                    Device.SwitchMode_ScreenSaver();
                }
            }

            #region MusicSwitch

            // 音樂切換主選單
            public class MenuItem_MusicSwitch : MenuItem
            {
                /// <summary>
                /// A static index shared by every instance of this item. Being internal static, it
                /// can be read without an instance. The first level, 8, groups all music-switch
                /// items.
                /// </summary>
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(8, 0, 0, 0);
                public MenuItem_MusicSwitch()
                {
                    menuIndex = _menuIndex;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // Stops the device's current thread before starting this item's animation.
                    Device.StopThread();
                    // The frame folder is built by appending a backslash-separated subfolder to
                    // the music-switch image root.
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_MusicSwitch + "\\800_MusicSwitch", delayMsPerFrame);
                }
            }

            // 音樂切換過場
            public class MenuItem_MusicSwitch_Transition : MenuItem
            {
                public MenuItem_MusicSwitch_Transition()
                {
                    // Has no menuIndex of its own. The flag moves navigation forward after the
                    // task, and the task only plays the shared Transition frames and records the
                    // action.
                    isGoToNextMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_Origin + "\\Transition", delayMsPerFrame);
                    RecordActionData("MainMenu_MusicSwitch");
                }
            }

            // 播放/暫停
            public class MenuItem_MusicSwitch_PlayPause : MenuItem
            {
                public MenuItem_MusicSwitch_PlayPause()
                {
                    // Second-level index 1 under the music group. The apply item below sits one
                    // level deeper, at (8, 1, 1, 0).
                    menuIndex = new MenuItem_Index(8, 1, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_MusicSwitch + "\\810_MusicSwitch_PlayPause", delayMsPerFrame);
                }
            }

            // 播放/暫停 觸發
            public class MenuItem_MusicSwitch_PlayPause_Apply : MenuItem
            {
                public MenuItem_MusicSwitch_PlayPause_Apply()
                {
                    menuIndex = new MenuItem_Index(8, 1, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();

                    // The media key is sent before the confirmation animation plays.
                    AudioControl.Media_PlayPause();

                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_MusicSwitch + "\\811_MusicSwitch_PlayPause_Apply", delayMsPerFrame);
                    Class_Log.Print("MusicSwitch_PlayPause Trigger.");
                }
            }

            // 下一首音樂
            public class MenuItem_MusicSwitch_NextTrack : MenuItem
            {
                public MenuItem_MusicSwitch_NextTrack()
                {
                    menuIndex = new MenuItem_Index(8, 2, 0, 0);
                    // After the track change, navigation jumps to SpecialMenuIndex (8, 1, 0, 0),
                    // which is the play/pause item's index.
                    isGoToSpecialMenu = true;
                    SpecialMenuIndex = new MenuItem_Index(8, 1, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    AudioControl.Media_Next();

                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_MusicSwitch + "\\820_MusicSwitch_NextTrack", delayMsPerFrame);
                    // The condition never becomes true, so SpinUntil simply blocks this thread for
                    // about 500 ms before logging and returning.
                    System.Threading.SpinWait.SpinUntil(() => false, 500);
                    Class_Log.Print("MusicSwitch_NextTrack Trigger.");
                }
            }

            // 上一首音樂
            public class MenuItem_MusicSwitch_PrevTrack : MenuItem
            {
                public MenuItem_MusicSwitch_PrevTrack()
                {
                    menuIndex = new MenuItem_Index(8, 3, 0, 0);
                    isGoToSpecialMenu = true;
                    // Like NextTrack, it returns to the play/pause item's index after running.
                    SpecialMenuIndex = new MenuItem_Index(8, 1, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    AudioControl.Media_Prev();

                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_MusicSwitch + "\\830_MusicSwitch_PrevTrack", delayMsPerFrame);
                    System.Threading.SpinWait.SpinUntil(() => false, 500);
                    Class_Log.Print("MusicSwitch_PrevTrack Trigger.");
                }
            }

            #endregion

            #region GameMode

            // 遊戲模式主選單
            public class MenuItem_GameMode : MenuItem
            {
                /// <summary>
                /// Root index (6, 0, 0, 0) of the game-mode group.
                /// </summary>
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(6, 0, 0, 0);
                public MenuItem_GameMode()
                {
                    menuIndex = _menuIndex;
                    IsEnabled = false;    //--- 暫時封鎖 遊戲模式
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // Plays the game-mode root frames after stopping the device thread.
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_GameMode + "\\600_GameMode", delayMsPerFrame);
                }
            }

            // 遊戲模式切換
            public class MenuItem_GameMode_Switch : MenuItem
            {
                /// <summary>
                /// MenuItem_GameMode_Apply builds an equal index, (6, 1, 0, 0), so the switch and
                /// apply items share this menu position.
                /// </summary>
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(6, 1, 0, 0);
                public MenuItem_GameMode_Switch()
                {
                    menuIndex = _menuIndex;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    try
                    {
                        Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_Origin + "\\Transition", delayMsPerFrame);
                        // Reads the Enabled value under the gaming-mode registry path. Only 1
                        // counts as on; any other value leaves the flag off. The result is cached
                        // in IsGameModeOn for the apply item.
                        IsGameModeOn = (int)Common_API.GetRegKey_Int(Class_KC013.MainMenu.Path_Reg_GamingMode_GameData, "Enabled") == 1;

                        // Shows the On or Off frames to match the state just read.
                        if (IsGameModeOn)
                        {
                            Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_GameMode + "\\610_GameMode_On", delayMsPerFrame);
                        }
                        else
                        {
                            Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_GameMode + "\\620_GameMode_Off", delayMsPerFrame);
                        }

                        RecordActionData("MainMenu_GameMode");
                    }
                    catch (Exception e)
                    {
                        // Logs the file name of the top stack frame, the method name and the full
                        // exception text. When anything in the try block throws, RecordActionData
                        // is skipped.
                        Class_Log.Print(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString());
                    }
                }
            }

            // 遊戲模式 生效 
            public class MenuItem_GameMode_Apply : MenuItem
            {
                public MenuItem_GameMode_Apply()
                {
                    menuIndex = new MenuItem_Index(6, 1, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();

                    // Toggles from the cached IsGameModeOn rather than rereading the registry. For
                    // example, cached true plays OnToOff, writes false through
                    // SetGameData_GamingMode and records GameMode_Off.
                    if (IsGameModeOn)
                    {
                        // The in-memory flag is flipped before the animation and the registry
                        // write, so a later switch item will read the registry again.
                        IsGameModeOn = false;

                        Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_GameMode + "\\611_GameMode_OnToOff", delayMsPerFrame);
                        SetGameData_GamingMode(false);
                        RecordActionData("GameMode_Off");
                    }
                    else
                    {
                        IsGameModeOn = true;
                        Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_GameMode + "\\621_GameMode_OffToOn", delayMsPerFrame);
                        SetGameData_GamingMode(true);
                        RecordActionData("GameMode_On");
                    }
                }
            }

            #endregion

            #region Volume

            // 音量主選單
            public class MenuItem_Volume : MenuItem
            {
                /// <summary>
                /// Root index (5, 0, 0, 0) of the volume group.
                /// </summary>
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(5, 0, 0, 0);
                public MenuItem_Volume()
                {
                    menuIndex = _menuIndex;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_Volume + "\\500_Volume", delayMsPerFrame);
                }
            }

            // 音量過場
            public class MenuItem_Volume_Transition : MenuItem
            {
                public MenuItem_Volume_Transition()
                {
                    isGoToNextMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // Unlike the music and macro transitions, this one stops the device thread
                    // before playing the Transition frames.
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_Origin + "\\Transition", delayMsPerFrame);
                    RecordActionData("MainMenu_Volume");
                }
            }

            // 音量主選單 -> 正中央
            public class MenuItem_Volume_Center : MenuItem
            {
                public MenuItem_Volume_Center()
                {
                    // Second-level index 1 in the volume group; Plus and Minus sit at 2 and 3.
                    menuIndex = new MenuItem_Index(5, 1, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_Volume + "\\510_Volume_Center", delayMsPerFrame);
                }
            }

            // 音量+
            public class MenuItem_Volume_Plus : MenuItem
            {
                /// <summary>
                /// Per-instance flags. ThreadStart is true while the end-animation task runs, so
                /// only one task is started per instance at a time. Trigger is true only while
                /// MenuTask is executing.
                /// </summary>
                private bool bVolume_Plus_ThreadStart = false;
                private bool bVolume_Plus_Trigger = false;
                public MenuItem_Volume_Plus()
                {
                    menuIndex = new MenuItem_Index(5, 2, 0, 0);
                }

                /// <summary>
                /// Each call raises the volume. Only the first call while no task runs stops the
                /// device thread and plays the start animation. Later calls during the task only
                /// change the volume.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    bVolume_Plus_Trigger = true;

                    #region Volume_Plus CoreAudioApi

                    // Raises the volume with argument 3 on every call, including calls made while
                    // the animation task is running.
                    AudioControl.Volume_Up(3);

                    #endregion

                    if (bVolume_Plus_ThreadStart == false)
                    {
                        bVolume_Plus_ThreadStart = true;

                        Device.StopThread();
                        // The frame path is built from DataCenter.AppPath and a fixed subfolder,
                        // not from ImageFloderPath_Volume.
                        Class_KC013_Control.PlayAnimateByImages(DataCenter.AppPath + "\\image\\1033\\Volume\\520_Volume_Plus", delayMsPerFrame);
                        // The background task sleeps in 100 ms steps and adds 100 only when it
                        // finds Trigger cleared. The count never resets, so the end animation
                        // plays after three such samples, about 300 ms when no MenuTask call
                        // overlaps a sample.
                        Task.Factory.StartNew(() =>
                                              {
                                                  int count = 0;
                                                  while (count < 300)
                                                  {
                                                      Thread.Sleep(100);
                                                      count += bVolume_Plus_Trigger ? 0 : 100;
                                                  }

                                                  Class_KC013_Control.PlayAnimateByImages(DataCenter.AppPath + "\\image\\1033\\Volume\\520_Volume_Plus_End", delayMsPerFrame);
                                                  // Cleared after the end animation, so the next call
                                                  // starts the animation and a new task again.
                                                  bVolume_Plus_ThreadStart = false;

                                              });
                    }

                    // Cleared last, so the task only sees Trigger true while a volume step is in
                    // progress.
                    bVolume_Plus_Trigger = false;
                }
            }

            // 音量 -
            public class MenuItem_Volume_Minus : MenuItem
            {
                /// <summary>
                /// Same roles as the Plus item's flags, kept separately for this instance.
                /// </summary>
                private bool bVolume_Minus_ThreadStart = false;
                private bool bVolume_Minus_Trigger = false;

                public MenuItem_Volume_Minus()
                {
                    menuIndex = new MenuItem_Index(5, 3, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    bVolume_Minus_Trigger = true;
                    // Lowers the volume with argument 3 on every call, even while the
                    // end-animation task is running.
                    AudioControl.Volume_Down(3);

                    if (bVolume_Minus_ThreadStart == false)
                    {
                        bVolume_Minus_ThreadStart = true;

                        Device.StopThread();
                        Class_KC013_Control.PlayAnimateByImages(DataCenter.AppPath + "\\image\\1033\\Volume\\530_Volume_Minus", delayMsPerFrame);

                        // Same wait as Volume_Plus: three 100 ms samples with Trigger cleared,
                        // then the Minus end frames play and the flag is released.
                        Task.Factory.StartNew(() =>
                                              {
                                                  int count = 0;
                                                  while (count < 300)
                                                  {
                                                      Thread.Sleep(100);
                                                      count += bVolume_Minus_Trigger ? 0 : 100;
                                                  }

                                                  Class_KC013_Control.PlayAnimateByImages(DataCenter.AppPath + "\\image\\1033\\Volume\\530_Volume_Minus_End", delayMsPerFrame);
                                                  bVolume_Minus_ThreadStart = false;
                                              });
                    }




                    bVolume_Minus_Trigger = false;
                }
            }

            /// <summary>
            /// Records the volume action and moves to the next menu, without playing any animation.
            /// </summary>
            public class MenuItem_Volume_Plus_Origin_Transition : MenuItem
            {
                public MenuItem_Volume_Plus_Origin_Transition()
                {
                    isGoToNextMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // Records the same label as the other volume transitions, so every entry route
                    // into volume is logged alike.
                    RecordActionData("MainMenu_Volume");
                }
            }

            public class MenuItem_Volume_Minus_Origin_Transition : MenuItem
            {
                public MenuItem_Volume_Minus_Origin_Transition()
                {
                    isGoToNextMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // Identical to the Plus transition; both record MainMenu_Volume.
                    RecordActionData("MainMenu_Volume");
                }
            }

            // 專門為和開機 黑色大卡旋轉設計 Volume +
            public class MenuItem_Volume_Plus_Origin : MenuItem
            {
                /// <summary>
                /// Same flag pattern as MenuItem_Volume_Plus, but this item has no menuIndex.
                /// </summary>
                private bool bVolume_Plus_ThreadStart = false;
                private bool bVolume_Plus_Trigger = false;
                public MenuItem_Volume_Plus_Origin()
                {
                    // After this item runs, the menu returns to the screen saver.
                    // CountMs_BackToScreenSaver is set to 2000 ms.
                    isBackToScreenSaver = true;
                    CountMs_BackToScreenSaver = 2000;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    bVolume_Plus_Trigger = true;
                    AudioControl.Volume_Up(3);

                    if (bVolume_Plus_ThreadStart == false)
                    {
                        bVolume_Plus_ThreadStart = true;

                        Device.StopThread();
                        // Plays the same frames and uses the same wait loop as
                        // MenuItem_Volume_Plus.
                        Class_KC013_Control.PlayAnimateByImages(DataCenter.AppPath + "\\image\\1033\\Volume\\520_Volume_Plus", delayMsPerFrame);
                        Task.Factory.StartNew(() =>
                                              {
                                                  int count = 0;
                                                  while (count < 300)
                                                  {
                                                      Thread.Sleep(100);
                                                      count += bVolume_Plus_Trigger ? 0 : 100;
                                                  }

                                                  Class_KC013_Control.PlayAnimateByImages(DataCenter.AppPath + "\\image\\1033\\Volume\\520_Volume_Plus_End", delayMsPerFrame);
                                                  bVolume_Plus_ThreadStart = false;

                                              });
                    }
                    bVolume_Plus_Trigger = false;
                }
            }
            // 專門為和開機 黑色大卡旋轉設計 Volume -
            public class MenuItem_Volume_Minus_Origin : MenuItem
            {
                /// <summary>
                /// Mirrors MenuItem_Volume_Plus_Origin, but lowers the volume instead.
                /// </summary>
                private bool bVolume_Minus_ThreadStart = false;
                private bool bVolume_Minus_Trigger = false;

                public MenuItem_Volume_Minus_Origin()
                {
                    // Returns to the screen saver after 2000 ms, like the Plus variant.
                    isBackToScreenSaver = true;
                    CountMs_BackToScreenSaver = 2000;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    bVolume_Minus_Trigger = true;
                    AudioControl.Volume_Down(3);

                    if (bVolume_Minus_ThreadStart == false)
                    {
                        bVolume_Minus_ThreadStart = true;

                        Device.StopThread();
                        Class_KC013_Control.PlayAnimateByImages(DataCenter.AppPath + "\\image\\1033\\Volume\\530_Volume_Minus", delayMsPerFrame);

                        // Same three-sample wait as the other volume tasks before the Minus end
                        // frames play.
                        Task.Factory.StartNew(() =>
                                              {
                                                  int count = 0;
                                                  while (count < 300)
                                                  {
                                                      Thread.Sleep(100);
                                                      count += bVolume_Minus_Trigger ? 0 : 100;
                                                  }

                                                  Class_KC013_Control.PlayAnimateByImages(DataCenter.AppPath + "\\image\\1033\\Volume\\530_Volume_Minus_End", delayMsPerFrame);
                                                  bVolume_Minus_ThreadStart = false;
                                              });
                    }

                    bVolume_Minus_Trigger = false;
                }
            }

            #endregion

            #region MacroKey

            // 巨集按鍵主選單
            public class MenuItem_MacroKey : MenuItem
            {
                /// <summary>
                /// Root index (2, 0, 0, 0) of the macro-key group.
                /// </summary>
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(2, 0, 0, 0);
                public MenuItem_MacroKey()
                {
                    menuIndex = _menuIndex;
                    IsEnabled = false; //--- 暫時封鎖 巨集按鍵
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_MacroKey + "\\200_MacroKey", delayMsPerFrame);
                }
            }

            // 巨集按鍵過場
            public class MenuItem_MacroKey_Transition : MenuItem
            {
                public MenuItem_MacroKey_Transition()
                {
                    isGoToNextMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // Plays the shared Transition frames without stopping the device thread first,
                    // then records the action.
                    Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_Origin + "\\Transition", delayMsPerFrame);
                    RecordActionData("MainMenu_MacroKey");
                }
            }


            // 巨集按鍵
            public class MenuItem_MacroKey_Key : MenuItem
            {
                /// <summary>
                /// The default is replaced by the constructor argument, so only code that reads the
                /// field before construction finishes would see it.
                /// </summary>
                public string KeyName = "Gaming Mode 1";

                /// <summary>
                /// Default frame folder under the macro-key image root; the constructor overwrites
                /// it.
                /// </summary>
                public string ImagePath = ImageFloderPath_MacroKey + @"\210_MacroKey_Key1";

                /// <summary>
                /// _Index sets the second index level, so each key gets its own position in the
                /// macro group.
                /// </summary>
                public MenuItem_MacroKey_Key(int _Index, string _KeyName, string _ImagePath)
                {
                    KeyName = _KeyName;
                    ImagePath = _ImagePath;

                    // The matching apply item uses (2, _Index, 1, 0), one level deeper than this
                    // key.
                    menuIndex = new MenuItem_Index(2, _Index, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // Plays the per-key frames passed to the constructor instead of a fixed
                    // folder.
                    Class_KC013_Control.PlayAnimateByImages(ImagePath, delayMsPerFrame);
                }
            }

            // 巨集按鍵 生效
            public partial class MenuItem_MacroKey_Key_Apply : MenuItem
            {
                public string KeyName = "Gaming Mode 1";

                private string _Path = "";

                /// <summary>
                /// Plain wrapper around _Path with no validation; an empty or null string is stored
                /// as given.
                /// </summary>
                public string Path { get { return _Path; } set { _Path = value; } }

                public string ImagePath = ImageFloderPath_MacroKey + @"\210_MacroKey_Key1";

                public MenuItem_MacroKey_Key_Apply(int _Index, string _KeyName, string path, string _ImagePath)
                {
                    KeyName = _KeyName;

                    Path = path;

                    ImagePath = _ImagePath;

                    // The third index level 1 places this item beneath the key at (2, _Index, 0,
                    // 0).
                    menuIndex = new MenuItem_Index(2, _Index, 1, 0);
                    // After running, navigation goes back one level, to the key item.
                    isGoToPreviousMenu = true;
                }
            }

            #endregion
        }

        #endregion
    }
}
#pragma warning restore IDE1006 // 命名樣式
