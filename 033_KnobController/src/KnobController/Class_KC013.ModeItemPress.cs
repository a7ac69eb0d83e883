/*
 * Handles a press on a mode item in the monitor on-screen-display menu. MenuTask reads the current
 * setting of the monitor picked by menuIndex.Level3 through OSDControl.GetCommand and decides
 * where navigation goes. Depending on the Level4 item, it does one of three things. It sets a
 * mutex flag and goes back when a conflicting monitor state is on (HDR, HDCR or PIP/PBP). It moves
 * on to the next menu. Or it enters a special menu whose SpecialMenuIndex carries a 1-based state
 * id translated from the raw monitor value. MenuTask returns nothing and reports its decision only
 * through the shared isGoTo* flags and the Current_*, *_Init and *Mutex fields.
 */
using System;
using System.IO.Compression;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Device.Location;
using System.Linq;
using System.Management;

using CorpImageLogic;
using Newtonsoft.Json.Linq;

namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {
#pragma warning disable 660, 661
            public partial class MenuItem_OSDControl_Transition_OSDControl_ModeItem : MenuItem
            {
                /// <summary>
                /// Decides the next navigation step for the pressed item, translates the monitor's
                /// raw reading into a 1-based sub-item id where a special menu is entered, then
                /// plays the transition unless it is going back.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // All three navigation flags are cleared first, so only the branch taken below
                    // decides the outcome. A branch whose monitor read fails leaves all three
                    // false.
                    isGoToNextMenu = false;
                    isGoToSpecialMenu = false;
                    isGoToPreviousMenu = false;

                    // Level4 selects the pressed item (1 brightness through 10 PIP/PBP). Level3 is
                    // the 1-based monitor position, hence every Level3 - 1 used below as both list
                    // index and GetCommand monitor index.
                    switch (menuIndex.Level4)
                    {
                        // Brightness
                        case 1:
                        {
                            int HDCR;
                            int CurrentMode;
                            int ProMode;

                            // For OSDModeType 0 monitors, brightness is locked when HDCR is on or
                            // a pro-range mode (current mode 10 or more) runs with ProMode 2. All
                            // three reads must succeed before the test is made.
                            if (Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].OSDModeType == 0 &&
                                OSDControl.GetCommand(OSDControl.CMD.HDCR, out HDCR, menuIndex.Level3 - 1) &&
                                OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out CurrentMode, menuIndex.Level3 - 1) &&
                                OSDControl.GetCommand(OSDControl.CMD.ProMode, out ProMode, menuIndex.Level3 - 1))
                            {
                                // Example: HDCR 0, CurrentMode 11 and ProMode 2 block the item;
                                // CurrentMode 9 with ProMode 2 does not.
                                if (HDCR == 1 ||
                                    (CurrentMode >= 10 && ProMode == 2))
                                {
                                    isBrightnessMutex_MovieorHDR = true;
                                    isGoToPreviousMenu = true;
                                    // Leaves the switch at once, so the HDR check below is skipped
                                    // once brightness is already blocked.
                                    break;
                                }
                            }

                            // Applies to every mode type, but only on HDR-capable monitors whose
                            // HDR read succeeds and returns 1. A failed read falls through to the
                            // next menu.
                            if (Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].isHDRSupport &&
                                OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, menuIndex.Level3 - 1) &&
                                HDR == 1)
                            {
                                isBrightnessMutex_MovieorHDR = true;
                                isGoToPreviousMenu = true;
                            }
                            else
                            {
                                // Brightness has no special menu; an unblocked press simply
                                // advances.
                                isGoToNextMenu = true;
                            }

                            break;
                        }

                        // Game mode
                        case 2:
                        {
                            // Nothing is set when the GameMode read fails, so no navigation flag
                            // is raised for this press.
                            if (OSDControl.GetCommand(OSDControl.CMD.GameMode, out int gameMode, menuIndex.Level3 - 1))
                            {
                                isGoToSpecialMenu = true;
                                // Cleared before the current mode is read, so it stays false if
                                // that read fails.
                                isOSDMode_ProMode = false;
                                isOSDGameModeorProMode_Init = false;

                                if (OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int currentMode, menuIndex.Level3 - 1))
                                {
                                    // Mode values of 10 and above are treated as the pro-mode
                                    // range, the same threshold the brightness check uses.
                                    isOSDMode_ProMode = currentMode >= 10;
                                }

                                // Defaults to 2, the same id as the User style. Any unmatched game
                                // mode, or a mode whose style the monitor lacks, lands on 2.
                                Current_GameMode = 2;
                                var modeStyle = Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].ModeStyle;

                                // The raw game-mode codes are not in menu order. Example: raw 5
                                // with PremiumColor gives id 1, raw 3 with RTS gives 4, and raw 3
                                // without RTS stays at 2.
                                switch (gameMode)
                                {
                                    case 5: if (modeStyle.Contains(EnumOSDModeStyle.PremiumColor)) Current_GameMode = 1; break;
                                    case 0: if (modeStyle.Contains(EnumOSDModeStyle.User)) Current_GameMode = 2; break;
                                    case 1: if (modeStyle.Contains(EnumOSDModeStyle.FPS)) Current_GameMode = 3; break;
                                    case 3: if (modeStyle.Contains(EnumOSDModeStyle.RTS)) Current_GameMode = 4; break;
                                    case 4: if (modeStyle.Contains(EnumOSDModeStyle.RPG)) Current_GameMode = 5; break;
                                    case 2: if (modeStyle.Contains(EnumOSDModeStyle.Racing)) Current_GameMode = 6; break;
                                }

                                // The fourth level carries the translated id, so the special menu
                                // opens on the monitor's current game mode.
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, Current_GameMode);
                            }

                            break;
                        }

                        // Pro mode
                        case 3:
                        {
                            // Read once here because the pro-mode branches below consult the
                            // monitor's mode type, model, styles and style ids repeatedly.
                            var monitor = Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1];

                            // Unlike brightness, this HDR lock only applies to monitors whose
                            // OSDModeType is not 0.
                            if (monitor.OSDModeType != 0 &&
                                monitor.isHDRSupport &&
                                OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, menuIndex.Level3 - 1) &&
                                HDR == 1)
                            {
                                // Pro mode stays unreachable while HDR is on; the mutex flag
                                // records why the press went back.
                                isProModeMutex_HDR = true;
                                isGoToPreviousMenu = true;
                            }
                            else if (OSDControl.GetCommand((monitor.OSDModeType == 0 || monitor.ModelIndex == 63) ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator,
                                                           out int proResult, menuIndex.Level3 - 1))
                            {
                                // The read uses ProMode for mode type 0 and model 63, and
                                // ProMode_Creator for the others. The raw value in proResult is
                                // therefore interpreted per mode type below.
                                isGoToSpecialMenu = true;
                                // Set true here; for mode type 0 it may be overwritten from the
                                // current-mode reading.
                                isOSDMode_ProMode = true;
                                isOSDGameModeorProMode_Init = false;
                                // Default id when the raw value or style does not match, and the
                                // only result for mode types other than 0, 1 and 2.
                                Current_ProMode = 1;

                                // Models 133 and 134 order their mode type 2 items differently, so
                                // several ids below shift for them.
                                bool isCompactModel = monitor.ModelIndex == 134 || monitor.ModelIndex == 133;

                                switch (monitor.OSDModeType)
                                {
                                    // Mode type 0: the StyleID list decides between the lower and
                                    // upper numbering. Example: raw 1 with AntiBlue gives 2 if
                                    // StyleID holds 18, otherwise 8.
                                    case 0:
                                        if (OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int currentMode, menuIndex.Level3 - 1))
                                        {
                                            // Only this mode type re-derives the flag; a failed
                                            // read keeps the true set above.
                                            isOSDMode_ProMode = currentMode >= 10;
                                        }

                                        switch (proResult)
                                        {
                                            case 0:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.User_Pro))
                                                    Current_ProMode = 1;
                                                break;
                                            case 1:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.AntiBlue) || monitor.ModeStyle.Contains(EnumOSDModeStyle.Reader))
                                                    Current_ProMode = monitor.StyleID.Contains(18) ? 2 : 8;
                                                break;
                                            case 2:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.Movie) || monitor.ModeStyle.Contains(EnumOSDModeStyle.Cinema))
                                                    Current_ProMode = monitor.StyleID.Contains(19) ? 3 : 9;
                                                break;
                                            case 3:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.Office) || monitor.ModeStyle.Contains(EnumOSDModeStyle.Designer))
                                                    Current_ProMode = monitor.StyleID.Contains(20) ? 4 : 10;
                                                break;
                                            case 4:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.sRGB))
                                                    Current_ProMode = 5;
                                                break;
                                            // Raw 5 maps to 7 instead of 6 on models 128 and 100,
                                            // the id DisplayP3 uses.
                                            case 5:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.AdobeRGB))
                                                    Current_ProMode = (monitor.ModelIndex == 128 || monitor.ModelIndex == 100) ? 7 : 6;
                                                break;
                                            case 6:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.DisplayP3))
                                                    Current_ProMode = 7;
                                                break;
                                        }
                                        break;

                                    // Mode type 1 returns creator codes in a different order.
                                    // Example: raw 8 with AntiBlue is id 2, and raw 3 with sRGB is
                                    // id 5.
                                    case 1:
                                        switch (proResult)
                                        {
                                            case 0:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.User_Pro))
                                                    Current_ProMode = 1;
                                                break;
                                            case 8:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.AntiBlue))
                                                    Current_ProMode = 2;
                                                break;
                                            case 4:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.Movie))
                                                    Current_ProMode = 3;
                                                break;
                                            // Raw 5 serves either Office or Cinema: id 4 when
                                            // Office is present, otherwise 9 for Cinema.
                                            case 5:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.Office) || monitor.ModeStyle.Contains(EnumOSDModeStyle.Cinema))
                                                    Current_ProMode = monitor.ModeStyle.Contains(EnumOSDModeStyle.Office) ? 4 : 9;
                                                break;
                                            case 3:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.sRGB))
                                                    Current_ProMode = 5;
                                                break;
                                            case 1:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.AdobeRGB))
                                                    Current_ProMode = 6;
                                                break;
                                            case 2:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.DisplayP3))
                                                    Current_ProMode = 7;
                                                break;
                                            case 6:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.Reader))
                                                    Current_ProMode = 8;
                                                break;
                                        }
                                        break;

                                    // Mode type 2 uses its own codes, and the compact models 133
                                    // and 134 reorder them. Example: raw 1 with AdobeRGB is id 6
                                    // normally but 1 on a compact model.
                                    case 2:
                                        switch (proResult)
                                        {
                                            case 0:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.User_Pro))
                                                    Current_ProMode = 1;
                                                break;
                                            case 9:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.AntiBlue))
                                                    Current_ProMode = 2;
                                                break;
                                            case 5:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.Movie))
                                                    Current_ProMode = isCompactModel ? 4 : 3;
                                                break;
                                            case 6:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.Office))
                                                    Current_ProMode = 4;
                                                break;
                                            case 3:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.sRGB))
                                                    Current_ProMode = isCompactModel ? 2 : 5;
                                                break;
                                            case 1:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.AdobeRGB))
                                                    Current_ProMode = isCompactModel ? 1 : 6;
                                                break;
                                            case 2:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.DisplayP3))
                                                    Current_ProMode = isCompactModel ? 5 : 7;
                                                break;
                                            // Raw 4 only maps on compact models with Movie, to id
                                            // 3; raw 5 with Movie gives them 4.
                                            case 4:
                                                if (monitor.ModeStyle.Contains(EnumOSDModeStyle.Movie) && isCompactModel)
                                                    Current_ProMode = 3;
                                                break;
                                        }
                                        break;
                                }

                                // Built only when the pro-mode read succeeded; a failed read
                                // leaves all flags false and SpecialMenuIndex unchanged.
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, Current_ProMode);
                            }

                            break;
                        }

                        // Input source
                        case 4:
                        {
                            // Raised before the read, so a failed read still enters the special
                            // menu with whatever SpecialMenuIndex already held.
                            isGoToSpecialMenu = true;

                            if (OSDControl.GetCommand(OSDControl.CMD.InputSource, out int iResult, menuIndex.Level3 - 1))
                            {
                                // Compact models 133 and 134 have no entry at id 2, so raw inputs
                                // 1 and 2 shift up by one for them.
                                bool isCompactModel = Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].ModelIndex == 134 ||
                                                      Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].ModelIndex == 133;

                                int stateId;
                                // Example: raw 1 gives id 2 normally but 3 on a compact model. Raw
                                // 3 gives 4 on both, and unknown values fall back to 1.
                                switch (iResult)
                                {
                                    case 0: stateId = 1; break;
                                    case 1: stateId = isCompactModel ? 3 : 2; break;
                                    case 2: stateId = isCompactModel ? 4 : 3; break;
                                    case 3: stateId = 4; break;
                                    default: stateId = 1; break;
                                }

                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, stateId);
                            }

                            break;
                        }

                        // Screen assistance
                        case 5:
                        {
                            // Raised before the read, as for input source, so a failed read reuses
                            // the previous SpecialMenuIndex.
                            isGoToSpecialMenu = true;

                            if (OSDControl.GetCommand(OSDControl.CMD.Assistance, out int iResult, menuIndex.Level3 - 1))
                            {
                                int stateId;
                                // Raw 0 is id 1, raw 7 to 12 become ids 2 to 7, and raw 1 to 4
                                // become ids 8 to 11. Example: raw 10 gives 5, raw 3 gives 10. Raw
                                // 5 and 6 take the ids held in the two named constants.
                                switch (iResult)
                                {
                                    case 0:  stateId = 1; break;
                                    case 7:  stateId = 2; break;
                                    case 8:  stateId = 3; break;
                                    case 9:  stateId = 4; break;
                                    case 10: stateId = 5; break;
                                    case 11: stateId = 6; break;
                                    case 12: stateId = 7; break;
                                    case 1:  stateId = 8; break;
                                    case 2:  stateId = 9; break;
                                    case 3:  stateId = 10; break;
                                    case 4:  stateId = 11; break;
                                    case 5:  stateId = MaxStyleNumber_Sync; break;
                                    case 6:  stateId = OSDControl_ScreenAssistance_ModeItemNumber; break;
                                    // -1 marks an unrecognised value so it cannot produce a menu
                                    // index.
                                    default: stateId = -1; break;
                                }

                                // On an unknown value SpecialMenuIndex is not rebuilt, though the
                                // special menu flag is already set.
                                if (stateId != -1)
                                {
                                    SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, stateId);
                                }
                            }

                            break;
                        }

                        // Crosshair
                        case 6:
                        {
                            isGoToSpecialMenu = true;

                            if (OSDControl.GetCommand(OSDControl.CMD.Crosshair, out int iResult, menuIndex.Level3 - 1))
                            {
                                // Raw crosshair values 0 to 6 map straight to ids 1 to 7. Values
                                // outside that range keep the previous SpecialMenuIndex.
                                if (iResult >= 0 && iResult <= 6)
                                {
                                    SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, iResult + 1);
                                }
                            }

                            break;
                        }

                        // Night vision
                        case 7:
                        {
                            // Night vision is blocked by HDR only on OSDModeType 0 monitors that
                            // support HDR.
                            if (Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].OSDModeType == 0 &&
                                Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].isHDRSupport &&
                                OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, menuIndex.Level3 - 1) &&
                                HDR == 1)
                            {
                                isNightVersionMutex_HDR = true;
                                isGoToPreviousMenu = true;
                            }
                            else if (OSDControl.GetCommand(OSDControl.CMD.NightVision, out int iResult, menuIndex.Level3 - 1))
                            {
                                isGoToSpecialMenu = true;
                                // Cleared when the special menu is entered, alongside the new
                                // Current_OSDNightVersion value.
                                isOSDNightVersion_Init = false;

                                // Raw 0 to 4 become ids 1 to 5. Any other value leaves
                                // Current_OSDNightVersion at whatever it held before, and that
                                // value is still used for the menu index.
                                switch (iResult)
                                {
                                    case 0: Current_OSDNightVersion = 1; break;
                                    case 1: Current_OSDNightVersion = 2; break;
                                    case 2: Current_OSDNightVersion = 3; break;
                                    case 3: Current_OSDNightVersion = 4; break;
                                    case 4: Current_OSDNightVersion = 5; break;
                                    default: break;
                                }

                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, Current_OSDNightVersion);
                            }

                            break;
                        }

                        // Response time
                        case 8:
                        {
                            // Response time is locked while PIP or PBP is active, meaning any
                            // nonzero reading on a monitor that supports it.
                            if (Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].isPIPPBPSupport &&
                                OSDControl.GetCommand(OSDControl.CMD.PIPPBP, out int PIPPBP, menuIndex.Level3 - 1) &&
                                PIPPBP != 0)
                            {
                                isResponseTimeMutex_PIPPBP = true;
                                isGoToPreviousMenu = true;
                            }
                            else if (OSDControl.GetCommand(OSDControl.CMD.ResponseTime, out int iResult, menuIndex.Level3 - 1))
                            {
                                isGoToSpecialMenu = true;
                                isOSDResponseTime_Init = false;

                                // Raw 0 to 2 become ids 1 to 3. Other values keep the previous
                                // Current_OSDResponseTime, which still feeds the menu index below.
                                switch (iResult)
                                {
                                    case 0: Current_OSDResponseTime = 1; break;
                                    case 1: Current_OSDResponseTime = 2; break;
                                    case 2: Current_OSDResponseTime = 3; break;
                                    default: break;
                                }

                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, Current_OSDResponseTime);
                            }

                            break;
                        }

                        // Optix scope
                        case 9:
                        {
                            // Same HDR lock condition as night vision. Otherwise the item has no
                            // special menu and simply advances.
                            if (Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].OSDModeType == 0 &&
                                Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].isHDRSupport &&
                                OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, menuIndex.Level3 - 1) &&
                                HDR == 1)
                            {
                                isOptixScopeMutex_HDR = true;
                                isGoToPreviousMenu = true;
                            }
                            else
                            {
                                isGoToNextMenu = true;
                            }

                            break;
                        }

                        // PIP / PBP
                        case 10:
                        {
                            // PIP/PBP is locked by HDR on any HDR-capable monitor, regardless of
                            // mode type.
                            if (Class_KC013.MainMenu.List_MonitorItem[menuIndex.Level3 - 1].isHDRSupport &&
                                OSDControl.GetCommand(OSDControl.CMD.HDR, out int HDR, menuIndex.Level3 - 1) &&
                                HDR == 1)
                            {
                                isPIPPBPMutex_HDR = true;
                                isGoToPreviousMenu = true;
                            }
                            else
                            {
                                isGoToSpecialMenu = true;

                                if (OSDControl.GetCommand(OSDControl.CMD.PIPPBP, out int iResult, menuIndex.Level3 - 1))
                                {
                                    // Only raw 2 selects the second sub-item. Every other
                                    // successful reading, including 0 and 1, opens on the first.
                                    if (iResult == 2)
                                        SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, 2);
                                    else
                                        SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level3, menuIndex.Level4, 1);
                                }
                            }

                            break;
                        }

                        // Levels with no case here advance to the next menu without any monitor
                        // read.
                        default:
                            isGoToNextMenu = true;
                            break;
                    }

                    // The transition animation plays for next and special navigation, and also
                    // when no flag was raised. It is skipped only when going back.
                    if (!isGoToPreviousMenu)
                    {
                        // Builds the frame folder by appending a backslash and the subfolder name
                        // to the origin image folder. Playback is passed the shared per-frame
                        // delay.
                        Class_KC013_Control.PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_Origin + "\\" + "Transition_2", delayMsPerFrame, false);
                    }

                    // A fixed 100 ms pause follows every press, whether or not the animation
                    // played.
                    Thread.Sleep(100);
                }
            }

            public partial class MenuItem_OSDControl_ModeItem : MenuItem
            {
                /// <summary>
                /// Stores the item's position and resolves its animation folder under the OSD
                /// control image folder.
                /// </summary>
                public MenuItem_OSDControl_ModeItem(MenuItem_Index index, string shortPath)
                {
                    menuIndex = index;
                    // shortPath is appended with no separator added, unlike the transition path
                    // above, so it must supply its own leading backslash.
                    AnimationPath = Class_KC013.MainMenu.ImageFloderPath_OSDControl + shortPath;
                }
            }
        }
    }
}
#pragma warning restore 660, 661
