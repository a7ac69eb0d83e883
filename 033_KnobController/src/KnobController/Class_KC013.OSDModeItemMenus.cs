/*
 * Runs the work for a per-monitor on-screen-display menu position.
 * MenuItem_OSDControl_ModeItem.MenuTask reads a setting from the selected monitor and plays that
 * setting's frame animation, and for some settings it writes the chosen option back.
 * MenuItem_OSDControl_ModeItem_Apply.MenuTask steps, toggles or records a setting. Both pick the
 * monitor as List_MonitorItem[Level2 - 1], the setting by Level3 and the option by Level4. When a
 * blocking state is found, such as HDR or PIP/PBP being on, they set isGoToSpecialMenu and a
 * SpecialMenuIndex with Level4 0 and skip the normal work. Shared state across calls includes
 * AnimationPath, the Init flags, the Current_* fields and the cached Brightness in
 * List_MonitorItem, and MenuItem_Index carries the four-level position and its JSON form.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Controls;
using CorpImageLogic;
using CS_CommonAPI;
using System.Web.Script.Serialization;

namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {

            public partial class MenuItem_OSDControl_ModeItem : MenuItem
            {
                /// <summary>
                /// Stops the device thread and clears the redirect flag, then switches on Level3.
                /// Level2 is one-based, so it must be between 1 and the List_MonitorItem count, or
                /// every indexed access below fails. Settings 2, 3, 7 and 8 only write their option
                /// once their Init flag allows it, so the first visit after the flags are cleared
                /// just plays the animation.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // Runs before any monitor read or animation on every path through the switch,
                    // including the redirect paths that play nothing.
                    Device.StopThread();
                    // Cleared on every call so a redirect set on an earlier call never carries
                    // over; only the blocking branches below set it back to true.
                    isGoToSpecialMenu = false;
                    // Handled values are 1, 2, 3, 6, 7, 8, 9 and 10; settings 4 and 5 and any
                    // other value fall to the default branch and only play the item's animation.
                    switch (menuIndex.Level3)
                    {
                        case 1://Brightness
                            // Nothing happens unless the read succeeds: on a failed read the
                            // cached value is kept and no animation is rendered or played.
                            if (OSDControl.GetCommand(OSDControl.CMD.Brightness, out int bright, menuIndex.Level2 - 1))
                            {
                                // Caches the monitor's value, which the Apply item's plus-or-minus
                                // 5 steps start from before sending the result back.
                                List_MonitorItem[menuIndex.Level2 - 1].Brightness = bright;
                                // Renders the frames under AnimationPath from the current
                                // brightness string. This must run before the PlayAnimateByImages
                                // call below, which plays from the same path; the numeric
                                // arguments are passed unchanged.
                                AppIcon.GetBrightnessAnimate(
                                    AnimationPath + "_Default",
                                    AnimationPath,
                                    List_MonitorItem[menuIndex.Level2 - 1].Brightness.ToString(),
                                    120,
                                    93,
                                    255, 255, 255,
                                    48);
                                Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            }
                            break;
                        case 2://ResetGameModeorProMode
                            // In this case the animation plays first and plays on every call,
                            // whether or not a command is sent afterwards.
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            // Skips the write only when both flags are false. Trace: on a first
                            // call with both false, no command is sent, and the lines after the
                            // block set Init to true, so every later call sends GameMode.
                            if (isOSDGameModeorProMode_Init || isOSDMode_ProMode)
                            {
                                // Level4 is the one-based position in this option list and
                                // selected is the monitor's GameMode code. For example, Level4 4
                                // sends 3 and Level4 1 sends 5. A Level4 outside 1 to 6 keeps 0,
                                // the same code as Level4 2.
                                int selected = 0;
                                switch (menuIndex.Level4)
                                {
                                    case 1://ComplaintMode
                                        selected = 5;
                                        break;
                                    case 2://Standard
                                        selected = 0;
                                        break;
                                    case 3://FPS
                                        selected = 1;
                                        break;
                                    case 4://RTS/RPG
                                        selected = 3;
                                        break;
                                    case 5://sRGB
                                        selected = 4;
                                        break;
                                    case 6://Racing
                                        selected = 2;
                                        break;
                                    default:
                                        break;
                                }
                                // The last argument is the zero-based monitor index, the same
                                // Level2 - 1 used for List_MonitorItem.
                                OSDControl.SetCommand(OSDControl.CMD.GameMode, selected, menuIndex.Level2 - 1);
                            }
                            // Set after the check, so only the call that finds both flags false
                            // skips the write. Clearing isOSDMode_ProMode makes case 3's
                            // !isOSDMode_ProMode test true on its next call.
                            isOSDGameModeorProMode_Init = true;
                            isOSDMode_ProMode = false;
                            break;
                        case 3://Mode
                            // A redirect needs three things: a nonzero OSDModeType, HDR support,
                            // and an HDR read that succeeds with value 1. Because &&
                            // short-circuits, the HDR read is only sent to monitors that pass the
                            // first two checks.
                            if (List_MonitorItem[menuIndex.Level2 - 1].OSDModeType != 0 && List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr, menuIndex.Level2 - 1) && hdr == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                // Same Level1 to Level3 with Level4 0, used as the target position
                                // for the tip.
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                                // Goes to -1 on the redirect; the Apply item's Pro Mode case does
                                // the same and otherwise stores 1 to 10.
                                Current_ProMode = -1;
                            }
                            else
                            {
                                Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                // The reverse of case 2's test: the write is skipped only when
                                // Init is false while isOSDMode_ProMode is true.
                                if (isOSDGameModeorProMode_Init || !isOSDMode_ProMode)
                                {
                                    int selected = 0;
                                    // OSDModeType 0, or model index 63 with any mode type, writes
                                    // CMD.ProMode; every other monitor writes CMD.ProMode_Creator.
                                    // The same selected number goes to whichever command is chosen
                                    // here.
                                    OSDControl.CMD command = List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == 0 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator;
                                    // Each OSDModeType has its own option order, so Level4 is
                                    // translated per type. An OSDModeType other than 0, 1 or 2
                                    // sends 0.
                                    switch (List_MonitorItem[menuIndex.Level2 - 1].OSDModeType)
                                    {
                                        case 0://Optional
                                            switch (menuIndex.Level4)
                                            {
                                                case 1://Standard
                                                    selected = 0;
                                                    break;
                                                case 2://Offical
                                                    selected = 1;
                                                    break;
                                                case 3://Portrait
                                                    selected = 2;
                                                    break;
                                                case 4://Landscape
                                                    selected = 3;
                                                    break;
                                                case 5://Visible1
                                                    selected = 4;
                                                    break;
                                                case 6://Visible2
                                                    selected = 5;
                                                    break;
                                                case 7://Racing
                                                    // On model indices 128 and 100, Racing sends 5, the
                                                    // same code as Visible2 in this list; other models
                                                    // send 6.
                                                    if (List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 128 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 100)
                                                    {
                                                        selected = 5;
                                                    }
                                                    else
                                                    {
                                                        selected = 6;
                                                    }
                                                    break;
                                                case 8://FPS
                                                    selected = 1;
                                                    break;
                                                case 9://RTS/RPG
                                                    selected = 2;
                                                    break;
                                                case 10://sRGB
                                                    selected = 3;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        case 1://Game
                                            // For this type, positions 4 (MMORPG) and 9 (Turn
                                            // Based) both send 5, and an unmatched Level4 sends 0
                                            // as Standard does.
                                            switch (menuIndex.Level4)
                                            {
                                                case 1://Standard
                                                    selected = 0;
                                                    break;
                                                case 2://FPS
                                                    selected = 8;
                                                    break;
                                                case 3://MOBA
                                                    selected = 4;
                                                    break;
                                                case 4://MMORPG
                                                    selected = 5;
                                                    break;
                                                case 5://RTS/RPG
                                                    selected = 3;
                                                    break;
                                                case 6://sRGB
                                                    selected = 1;
                                                    break;
                                                case 7://User
                                                    selected = 2;
                                                    break;
                                                case 8://Racing
                                                    selected = 6;
                                                    break;
                                                case 9://Turn Based
                                                    selected = 5;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        case 2://PhotoVideo
                                            switch (menuIndex.Level4)
                                            {
                                                case 1://Standard
                                                    // Model indices 134 and 133 use their own codes for
                                                    // the first five positions: Standard 1, Offical 3,
                                                    // Visible1 4, Visible2 5, Photo 2. Other models send
                                                    // 0, 9, 5, 6 and 3. Movie and User send 1 and 2 on
                                                    // every model.
                                                    if (List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133)
                                                    {
                                                        selected = 1;
                                                    }
                                                    else
                                                    {
                                                        selected = 0;
                                                    }

                                                    break;
                                                case 2://Offical
                                                    if (List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133)
                                                    {
                                                        selected = 3;
                                                    }
                                                    else
                                                    {
                                                        selected = 9;
                                                    }

                                                    break;
                                                case 3://Visible1
                                                    if (List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133)
                                                    {
                                                        selected = 4;
                                                    }
                                                    else
                                                    {
                                                        selected = 5;
                                                    }
                                                    break;
                                                case 4://Visible2
                                                    if (List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133)
                                                    {
                                                        selected = 5;
                                                    }
                                                    else
                                                    {
                                                        selected = 6;
                                                    }
                                                    break;
                                                case 5://Photo
                                                    if (List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133)
                                                    {
                                                        selected = 2;
                                                    }
                                                    else
                                                    {
                                                        selected = 3;
                                                    }
                                                    break;
                                                case 6://Movie
                                                    selected = 1;
                                                    break;
                                                case 7://User
                                                    selected = 2;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    // Sends the selected code through whichever command the model
                                    // and mode type chose above.
                                    OSDControl.SetCommand(command, selected, menuIndex.Level2 - 1);
                                }
                            }
                            // Set on every call to this case, including the HDR redirect. After
                            // any visit here, both case 2 and case 3 write their option on later
                            // calls.
                            isOSDGameModeorProMode_Init = true;
                            break;
                        case 6://CrossHair
                            // Only option 8 reads the crosshair colour; other options and a failed
                            // read go straight to playback with the current AnimationPath.
                            if (
                                menuIndex.Level4 == 8 &&
                                OSDControl.GetCommand(OSDControl.CMD.Crosshair_Color, out int color, menuIndex.Level2 - 1)
                              )
                            {
                                // Codes 0, 1 and 2 pick the White, Red and Auto folders. Any other
                                // code keeps the previous path.
                                switch (color)
                                {
                                    case 0:
                                        // This changes the item's AnimationPath field itself, so
                                        // the new folder stays in place for later calls on this
                                        // item.
                                        AnimationPath = MainMenu.ImageFloderPath_OSDControl + "\\11_1_6_8_SmartCrosshair_Color_White";
                                        break;
                                    case 1:
                                        AnimationPath = MainMenu.ImageFloderPath_OSDControl + "\\11_1_6_8_SmartCrosshair_Color_Red";
                                        break;
                                    case 2:
                                        AnimationPath = MainMenu.ImageFloderPath_OSDControl + "\\11_1_6_8_SmartCrosshair_Color_Auto";
                                        break;
                                    default:
                                        break;
                                }

                            }
                            // Plays on every call to this case, using the colour folder only when
                            // one was chosen above.
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                        case 7://NightVersion
                            // Unlike case 3, the HDR redirect here applies only when OSDModeType
                            // is 0.
                            if (List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == 0 && List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr2, menuIndex.Level2 - 1) && hdr2 == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                                // Marks the recorded night-vision choice as -1 while the tip is
                                // shown; the Apply item stores 1 to 5 otherwise.
                                Current_OSDNightVersion = -1;
                            }
                            else
                            {
                                // On the first call after the flag is cleared, nothing is written;
                                // later calls write the option.
                                if (isOSDNightVersion_Init)
                                {
                                    int selected = 0;
                                    // Positions 1 to 5 map to codes 0 to 4, and any other Level4
                                    // sends 0, the same as position 1.
                                    switch (menuIndex.Level4)
                                    {
                                        case 1:
                                            selected = 0;
                                            break;
                                        case 2://5%
                                            selected = 1;
                                            break;
                                        case 3://15%
                                            selected = 2;
                                            break;
                                        case 4://30%
                                            selected = 3;
                                            break;
                                        case 5://50%
                                            selected = 4;
                                            break;
                                        default:
                                            break;
                                    }
                                    OSDControl.SetCommand(OSDControl.CMD.NightVision, selected, menuIndex.Level2 - 1);
                                }
                                // Set whether or not the write happened, so the next call writes.
                                isOSDNightVersion_Init = true;
                                // Here the animation follows the command, the reverse of case 2's
                                // order.
                                Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            }
                            break;
                        case 8://ResponseTime
                            // Redirects when the monitor supports PIP/PBP and the read shows any
                            // nonzero mode, before any response-time work.
                            if (List_MonitorItem[menuIndex.Level2 - 1].isPIPPBPSupport && OSDControl.GetCommand(OSDControl.CMD.PIPPBP, out int pps, menuIndex.Level2 - 1) && pps != 0)
                            {
                                //Display pippbp Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                                // Goes to -1 on the redirect; the Apply item stores 1 to 3
                                // otherwise.
                                Current_OSDResponseTime = -1;
                            }
                            else
                            {
                                // Declared outside the check but only used inside it, so the
                                // skipped first call sends nothing.
                                int selected = 0;
                                if (isOSDResponseTime_Init)
                                {
                                    // Positions 1 to 3 send 0 to 2; any other Level4 sends 0, the
                                    // same as Off.
                                    switch (menuIndex.Level4)
                                    {
                                        case 1://Off
                                            selected = 0;
                                            break;
                                        case 2://Normal
                                            selected = 1;
                                            break;
                                        case 3://Extreme
                                            selected = 2;
                                            break;
                                        default:
                                            break;
                                    }
                                    OSDControl.SetCommand(OSDControl.CMD.ResponseTime, selected, menuIndex.Level2 - 1);
                                }
                                isOSDResponseTime_Init = true;
                                Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            }
                            break;
                        case 9:
                            // HDR redirect as in case 7. If there is no redirect but the
                            // OptixScope read fails, nothing plays and nothing is redirected.
                            if (List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == 0 && List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr3, menuIndex.Level2 - 1) && hdr3 == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                            }
                            else if (OSDControl.GetCommand(OSDControl.CMD.OptixScope, out int optixScope, menuIndex.Level2 - 1))
                            {
                                // Only 1 selects the On folder; 0 or any other value plays Off.
                                if (optixScope == 1)
                                {
                                    Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_OSDControl + "\\11_1_9_1_OptixScope_On", delayMsPerFrame, false);
                                }
                                else
                                {
                                    Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_OSDControl + "\\11_1_9_1_OptixScope_Off", delayMsPerFrame, false);
                                }
                            }
                            break;
                        case 10:
                            // Redirects on HDR for every HDR-capable monitor, whatever its
                            // OSDModeType.
                            if (List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr4, menuIndex.Level2 - 1) && hdr4 == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                            }
                            else if (OSDControl.GetCommand(OSDControl.CMD.PIPPBP, out int pippbp, menuIndex.Level2 - 1))
                            {
                                // The single PIPPBP value covers both modes: 1 counts as PIP on
                                // and 2 as PBP on. With 2, option 1 shows PIP Off and option 2
                                // shows PBP On, and with 0 both show Off.
                                switch (menuIndex.Level4)
                                {
                                    case 1:
                                        // Also rewrites the item's AnimationPath, so the chosen
                                        // folder stays for later calls.
                                        AnimationPath = MainMenu.ImageFloderPath_OSDControl +
                                            (pippbp == 1 ? "\\11_1_10_1_PIPPBP_PIP_On" : "\\11_1_10_1_PIPPBP_PIP_Off");
                                        break;
                                    case 2:
                                        AnimationPath = MainMenu.ImageFloderPath_OSDControl +
                                             (pippbp == 2 ? "\\11_1_10_2_PIPPBP_PBP_On" : "\\11_1_10_2_PIPPBP_PBP_Off");
                                        break;
                                    default:
                                        break;
                                }
                                // A Level4 other than 1 or 2 plays whatever AnimationPath already
                                // held. A failed PIPPBP read plays nothing.
                                Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            }
                            break;
                        default:
                            // No command is sent for these settings.
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                    }
                }
            }
            /// <summary>
            /// Item variant whose MenuTask changes settings. Its Level4 values differ from the
            /// ModeItem's: 11, 21, 31 and so on, and 19, 29 and so on for Assistance. Each case
            /// either writes to the monitor, toggles a value or stores a Current_* number.
            /// </summary>
            public class MenuItem_OSDControl_ModeItem_Apply : MenuItem
            {
                /// <summary>
                /// Builds the frame folder path for this item from the shared OSD image folder.
                /// </summary>
                public MenuItem_OSDControl_ModeItem_Apply(MenuItem_Index index, string shortPath)
                {
                    menuIndex = index;
                    // Plain concatenation, so shortPath needs its own leading backslash, as the
                    // "\\11_..." literals in this file have.
                    AnimationPath = MainMenu.ImageFloderPath_OSDControl + shortPath;
                }

                /// <summary>
                /// A blocking state sets the redirect and uses break to leave the Level3 switch
                /// before anything is written; a break inside an if leaves the enclosing switch
                /// case.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // Called first on every path, before any read, write or animation.
                    Device.StopThread();

                    isGoToSpecialMenu = false;

                    // Handled values are 1 to 10; any other Level3 does nothing beyond stopping
                    // the thread and clearing the redirect flag.
                    switch (menuIndex.Level3)
                    {
                        case 1://Brightness
                            // Only for OSDModeType 0, and only when all three reads succeed. If
                            // any read fails, this check is skipped and the HDR check below still
                            // runs.
                            if (List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == 0 && OSDControl.GetCommand(OSDControl.CMD.HDCR, out int hdcr, menuIndex.Level2 - 1) && OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out int osdcurrentmode, menuIndex.Level2 - 1) && OSDControl.GetCommand(OSDControl.CMD.ProMode, out int promode, menuIndex.Level2 - 1))
                            {
                                // Redirects when HDCR is on, or when the OSD current mode is 10 or
                                // above together with ProMode 2.
                                if (hdcr == 1 || (osdcurrentmode >= 10 && promode == 2))
                                {
                                    //Display HDCR Tip
                                    isGoToSpecialMenu = true;
                                    SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                                    break;
                                }
                            }
                            // Second, separate redirect for an HDR-capable monitor with HDR
                            // reported as 1. It applies to any OSDModeType.
                            if (List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr, menuIndex.Level2 - 1) && hdr == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                                break;
                            }

                            // Level4 11 lowers and 12 raises brightness by 5, clamped to 0 to 100.
                            // From 3, 11 gives 0 rather than -2; from 97, 12 gives 100 rather than
                            // 102. Any other Level4 leaves the cached value and re-sends it.
                            switch (menuIndex.Level4)
                            {
                                case 11:
                                    List_MonitorItem[menuIndex.Level2 - 1].Brightness = List_MonitorItem[menuIndex.Level2 - 1].Brightness - 5 < 0 ? 0 : List_MonitorItem[menuIndex.Level2 - 1].Brightness - 5;
                                    break;
                                case 12:
                                    List_MonitorItem[menuIndex.Level2 - 1].Brightness = List_MonitorItem[menuIndex.Level2 - 1].Brightness + 5 > 100 ? 100 : List_MonitorItem[menuIndex.Level2 - 1].Brightness + 5;
                                    break;
                            }
                            // Sends the cached value rather than a fresh read, so the cache must
                            // already hold the monitor's brightness, as the ModeItem's Brightness
                            // case stores it.
                            OSDControl.SetCommand(OSDControl.CMD.Brightness, List_MonitorItem[menuIndex.Level2 - 1].Brightness, menuIndex.Level2 - 1);

                            
                            // Renders the frames for the new number before playback reads them
                            // from AnimationPath.
                            AppIcon.GetBrightnessAnimate(
                                AnimationPath + "_Default",
                                AnimationPath,
                                List_MonitorItem[menuIndex.Level2 - 1].Brightness.ToString(),
                                120,
                                93,
                                255,255,255,
                                48);
                            // The calling thread blocks for 300 ms between rendering the frames
                            // and playing them.
                            Thread.Sleep(300);
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                        case 2://Game Mode

                            // Stores Current_GameMode as the tens digit of Level4, so 11 to 61
                            // give 1 to 6. An unmatched Level4 keeps the old value, and no monitor
                            // command is sent in this case.
                            switch (menuIndex.Level4)
                            {
                                case 11://ESports
                                    Current_GameMode = 1;
                                    break;
                                case 21://Entertainment
                                    Current_GameMode = 2;
                                    break;
                                case 31://Work
                                    Current_GameMode = 3;
                                    break;
                                case 41://sRGB
                                    Current_GameMode = 4;
                                    break;
                                case 51://Off
                                    Current_GameMode = 5;
                                    break;
                                case 61://Off
                                    Current_GameMode = 6;
                                    break;
                                default:
                                    break;
                            }

                            // Asks the component named by DataCenter.ComponentID_TrueColor to
                            // refresh its UI, even when Level4 matched nothing.
                            C_Client.SendData(DataCenter.ComponentID_TrueColor, DataCenter.CMD_TrueColor_RefreshUI);
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);

                            break;
                        case 3://Pro Mode

                            // Same redirect test as the ModeItem's case 3: nonzero OSDModeType,
                            // HDR support and HDR reported as 1.
                            if (List_MonitorItem[menuIndex.Level2 - 1].OSDModeType != 0 && List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr1, menuIndex.Level2 - 1) && hdr1 == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                                Current_ProMode = -1;
                                break;
                            }

                            // Stores Current_ProMode from the tens of Level4, so 11 to 101 give 1
                            // to 10. As with Game Mode, no monitor command is sent here.
                            switch (menuIndex.Level4)
                            {
                                case 11://Standard
                                    Current_ProMode = 1;
                                    break;
                                case 21://Offical
                                    Current_ProMode = 2;
                                    break;
                                case 31://Portrait
                                    Current_ProMode = 3;
                                    break;
                                case 41://Landscape
                                    Current_ProMode = 4;
                                    break;
                                case 51://Visible 1
                                    Current_ProMode = 5;
                                    break;
                                case 61://Visible 2
                                    Current_ProMode = 6;
                                    break;
                                case 71://Racing
                                    Current_ProMode = 7;
                                    break;
                                case 81://FPS
                                    Current_ProMode = 8;
                                    break;
                                case 91://RTS/RPG
                                    Current_ProMode = 9;
                                    break;
                                case 101://sRGB
                                    Current_ProMode = 10;
                                    break;
                                default:
                                    break;
                            }

                            // The same refresh request as the Game Mode case follows the stored
                            // choice.
                            C_Client.SendData(DataCenter.ComponentID_TrueColor, DataCenter.CMD_TrueColor_RefreshUI);
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                        case 4://Input Source

                            // Starts at 0, so an unmatched Level4 selects input code 0, the same
                            // as DP.
                            int input = 0;
                            switch (menuIndex.Level4)
                            {
                                case 11://DP
                                    input = 0;
                                    break;
                                case 21://DP2
                                    input = 1;
                                    break;
                                case 31://HDMI1
                                    // On model indices 134 and 133, HDMI1 and HDMI2 send 1 and 2,
                                    // so DP2 and HDMI1 share code 1 there. Other models send 2 and
                                    // 3.
                                    if (List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133)
                                    {
                                        input = 1;
                                    }
                                    else
                                    {
                                        input = 2;
                                    }
                                    break;
                                case 41://HDMI2
                                    if (List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133)
                                    {
                                        input = 2;
                                    }
                                    else
                                    {
                                        input = 3;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // Here the animation plays before the input is switched.
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            OSDControl.SetCommand(OSDControl.CMD.InputSource, input, menuIndex.Level2 - 1);
                            break;
                        case 5://Assistance
                            // Level4 values end in 9 here. Off sends 0, the timers 89 to 139 send
                            // 1 to 6, and options 29 to 69 send 7 to 11. An unmatched value sends
                            // 0, the same as Off.
                            int assistance = 0;
                            switch (menuIndex.Level4)
                            {
                                case 19://Off
                                    assistance = 0;
                                    break;
                                case 29://Color Vision Deficiency
                                    assistance = 7;
                                    break;
                                case 39://FPS Acimilator
                                    assistance = 8;
                                    break;
                                case 49://FPS Counter
                                    assistance = 9;
                                    break;
                                case 59://GPS
                                    assistance = 10;
                                    break;
                                case 69://Display Info
                                    assistance = 11;
                                    break;
                                case 79://Aim Stabilizer Acimilator
                                    // This option sends whatever MaxStyleNumber_Sync holds, not a
                                    // fixed code.
                                    assistance = MaxStyleNumber_Sync;
                                    break;
                                case 89://Timer 1M
                                    assistance = 1;
                                    break;
                                case 99://Timer 2M
                                    assistance = 2;
                                    break;
                                case 109://Timer 3M
                                    assistance = 3;
                                    break;
                                case 119://Timer 5M
                                    assistance = 4;
                                    break;
                                case 129://Timer 10M
                                    assistance = 5;
                                    break;
                                case 139://Timer 30M
                                    assistance = 6;
                                    break;
                                default:
                                    break;
                            }
                            // Written before the animation plays in this case.
                            OSDControl.SetCommand(OSDControl.CMD.Assistance, assistance, menuIndex.Level2 - 1);
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                        case 6://CrossHair
                            int crosshair = 0;
                            // Shapes 11 to 71 send Crosshair codes 0 to 6 directly, one per tens
                            // digit.
                            switch (menuIndex.Level4)
                            {
                                case 11://Circle
                                    crosshair = 0;
                                    OSDControl.SetCommand(OSDControl.CMD.Crosshair, crosshair, menuIndex.Level2 - 1);
                                    break;
                                case 21://Cross
                                    crosshair = 1;
                                    OSDControl.SetCommand(OSDControl.CMD.Crosshair, crosshair, menuIndex.Level2 - 1);
                                    break;
                                case 31://Dot
                                    crosshair = 2;
                                    OSDControl.SetCommand(OSDControl.CMD.Crosshair, crosshair, menuIndex.Level2 - 1);
                                    break;
                                case 41://Tircle
                                    crosshair = 3;
                                    OSDControl.SetCommand(OSDControl.CMD.Crosshair, crosshair, menuIndex.Level2 - 1);
                                    break;
                                case 51://CrossDot
                                    crosshair = 4;
                                    OSDControl.SetCommand(OSDControl.CMD.Crosshair, crosshair, menuIndex.Level2 - 1);
                                    break;
                                case 61://CircleDot
                                    crosshair = 5;
                                    OSDControl.SetCommand(OSDControl.CMD.Crosshair, crosshair, menuIndex.Level2 - 1);
                                    break;
                                case 71://Fan
                                    crosshair = 6;
                                    OSDControl.SetCommand(OSDControl.CMD.Crosshair, crosshair, menuIndex.Level2 - 1);
                                    break;
                                case 81://Smart Crosshair
                                    // Option 81 moves the colour to the next value: it reads the
                                    // current code and writes 0→1, 1→2, 2→0, pointing
                                    // AnimationPath at the new colour's folder. Example: current 0
                                    // (White in the ModeItem's folders) plays the Red folder and
                                    // sends 1.
                                    if (OSDControl.GetCommand(OSDControl.CMD.Crosshair_Color, out int crosshair_c, menuIndex.Level2 - 1))
                                    {
                                        // If the read fails or returns another code, crosshair
                                        // stays 0, the path is unchanged and colour 0 is written.
                                        switch (crosshair_c)
                                        {
                                            case 0:
                                                AnimationPath = MainMenu.ImageFloderPath_OSDControl + "\\11_1_6_8_SmartCrosshair_Color_Red";
                                                crosshair = 1;
                                                break;
                                            case 1:
                                                AnimationPath = MainMenu.ImageFloderPath_OSDControl + "\\11_1_6_8_SmartCrosshair_Color_Auto";
                                                crosshair = 2;
                                                break;
                                            case 2:
                                                AnimationPath = MainMenu.ImageFloderPath_OSDControl + "\\11_1_6_8_SmartCrosshair_Color_White";
                                                crosshair = 0;
                                                break;
                                            default:
                                                break;
                                        }

                                    }

                                    // Writes Crosshair_Color, not Crosshair, so the shape is not
                                    // changed by this option.
                                    OSDControl.SetCommand(OSDControl.CMD.Crosshair_Color, crosshair, menuIndex.Level2 - 1);
                                    break;
                                default:
                                    break;
                            }
                            // Plays the constructor's folder for shape options, or the colour
                            // folder chosen above. The colour path stays on this item for later
                            // calls.
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                        case 7://NightVersion
                            // HDR redirect only for OSDModeType 0, matching the ModeItem's
                            // night-vision case.
                            if (List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == 0 && List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr2, menuIndex.Level2 - 1) && hdr2 == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                                Current_OSDNightVersion = -1;
                                break;
                            }
                            // Plays before the choice is stored.
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            // Stores Current_OSDNightVersion from the tens of Level4, so 11 to 51
                            // give 1 to 5. No monitor command is sent in this case.
                            switch (menuIndex.Level4)
                            {
                                case 11://Off
                                    Current_OSDNightVersion = 1;
                                    break;
                                case 21:
                                    Current_OSDNightVersion = 2;
                                    break;
                                case 31:
                                    Current_OSDNightVersion = 3;
                                    break;
                                case 41:
                                    Current_OSDNightVersion = 4;
                                    break;
                                case 51:
                                    Current_OSDNightVersion = 5;
                                    break;
                                default:
                                    break;
                            }

                            break;
                        case 8://Response Time
                            // Redirects while PIP/PBP is on, matching the ModeItem's response-time
                            // case.
                            if (List_MonitorItem[menuIndex.Level2 - 1].isPIPPBPSupport && OSDControl.GetCommand(OSDControl.CMD.PIPPBP, out int pps, menuIndex.Level2 - 1) && pps != 0)
                            {
                                //Display pippbp Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                                Current_OSDResponseTime = -1;
                                break;
                            }
                            // Stores Current_OSDResponseTime from the tens of Level4, so 11 to 31
                            // give 1 to 3. No monitor command is sent in this case.
                            switch (menuIndex.Level4)
                            {
                                case 11://Off
                                    Current_OSDResponseTime = 1;
                                    break;
                                case 21://Normal
                                    Current_OSDResponseTime = 2;
                                    break;
                                case 31://Extreme
                                    Current_OSDResponseTime = 3;
                                    break;
                                default:
                                    break;
                            }

                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                        case 9://Optix Scope

                            // HDR redirect for OSDModeType 0. If there is no redirect but the read
                            // fails, nothing is written and nothing plays.
                            if (List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == 0 && List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr3, menuIndex.Level2 - 1) && hdr3 == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                            }
                            else if (OSDControl.GetCommand(OSDControl.CMD.OptixScope, out int optixScope, menuIndex.Level2 - 1))
                            {
                                // Set again in both branches below, so its starting value never
                                // reaches the command.
                                int isOn = 0;
                                // Toggles: a current 1 writes 0 and plays OnToOff; 0 or any other
                                // value writes 1 and plays OffToOn.
                                if (optixScope == 1)
                                {
                                    isOn = 0;
                                    Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_OSDControl + "\\11_1_9_11_OptixScope_OnToOff", delayMsPerFrame, false);
                                }
                                else
                                {
                                    isOn = 1;
                                    Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_OSDControl + "\\11_1_9_11_OptixScope_OffToOn", delayMsPerFrame, false);
                                }
                                // Written after the animation has played.
                                OSDControl.SetCommand(OSDControl.CMD.OptixScope, isOn, menuIndex.Level2 - 1);
                            }
                            break;
                        case 10://PIP/PBP
                            // HDR blocks PIP/PBP on any HDR-capable monitor, whatever its
                            // OSDModeType.
                            if (List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport && OSDControl.GetCommand(OSDControl.CMD.HDR, out int hdr4, menuIndex.Level2 - 1) && hdr4 == 1)
                            {
                                //Display HDR Tip
                                isGoToSpecialMenu = true;
                                SpecialMenuIndex = new MenuItem_Index(menuIndex.Level1, menuIndex.Level2, menuIndex.Level3, 0);
                            }
                            else if (OSDControl.GetCommand(OSDControl.CMD.PIPPBP, out int pippbp, menuIndex.Level2 - 1))
                            {
                                // Starts at 0, so a Level4 other than 11 or 21 still writes 0,
                                // turning PIP/PBP off without playing anything.
                                int pippbp_1 = 0;
                                switch (menuIndex.Level4)
                                {
                                    case 11:
                                        // PIP toggles between 0 and 1. Reading 2 (PBP on) and
                                        // choosing 11 plays PIP OffToOn and writes 1, so PBP is
                                        // replaced by PIP in one step.
                                        if (pippbp == 1)
                                        {
                                            Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_OSDControl + "\\11_1_10_11_PIPPBP_PIP_OnToOff", delayMsPerFrame, false);
                                            pippbp_1 = 0;
                                        }
                                        else
                                        {
                                            Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_OSDControl + "\\11_1_10_11_PIPPBP_PIP_OffToOn", delayMsPerFrame, false);
                                            pippbp_1 = 1;
                                        }

                                        break;
                                    case 21:
                                        // PBP toggles between 0 and 2, the mirror of the PIP
                                        // branch: reading 1 and choosing 21 writes 2.
                                        if (pippbp == 2)
                                        {
                                            Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_OSDControl + "\\11_1_10_21_PIPPBP_PBP_OnToOff", delayMsPerFrame, false);
                                            pippbp_1 = 0;
                                        }
                                        else
                                        {
                                            Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_OSDControl + "\\11_1_10_21_PIPPBP_PBP_OffToOn", delayMsPerFrame, false);
                                            pippbp_1 = 2;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                // A single write covers both modes, because one PIPPBP value holds
                                // either PIP or PBP.
                                OSDControl.SetCommand(OSDControl.CMD.PIPPBP, pippbp_1, menuIndex.Level2 - 1);
                            }
                            break;
                        default:
                            break;
                    }
                }

            }
            /// <summary>
            /// Four-level menu position. In the menu tasks, Level2 is the one-based monitor number,
            /// Level3 the setting and Level4 the option, and Level4 0 marks a tip position. The
            /// levels are public fields and can be changed after construction.
            /// </summary>
            public class MenuItem_Index
            {
                public int Level1;
                public int Level2;
                public int Level3;
                public int Level4;
                /// <summary>
                /// Being internal keeps it out of the JSON, because JavaScriptSerializer writes
                /// only public fields and properties.
                /// </summary>
                internal string StringIndex
                {
                    // Builds a new string on each read, so it always reflects the current Level
                    // values.
                    get { return MenuIndexToJavaString(this); }
                }
                /// <summary>
                /// All levels default to 0. A call with no arguments binds to the parameterless
                /// constructor below, which also leaves them at 0.
                /// </summary>
                public MenuItem_Index(int level1 = 0, int level2 = 0, int level3 = 0, int level4 = 0)
                {
                    Level1 = level1;
                    Level2 = level2;
                    Level3 = level3;
                    Level4 = level4;
                }
                /// <summary>
                /// Parses JSON in the shape GetIndexString or StringIndex produces and copies the
                /// four levels into this instance. A key missing from the JSON leaves that level 0.
                /// </summary>
                public MenuItem_Index(string str)
                {
                    // Deserializes into a separate instance first, since a constructor cannot
                    // replace the object it is building.
                    MenuItem_Index temp = JavaStringToMenuIndex<MenuItem_Index>(str);
                    Level1 = temp.Level1;
                    Level2 = temp.Level2;
                    Level3 = temp.Level3;
                    Level4 = temp.Level4;
                }
                /// <summary>
                /// JavaScriptSerializer.Deserialize creates the target through a parameterless
                /// constructor before filling its fields, so this one is needed by
                /// JavaStringToMenuIndex.
                /// </summary>
                public MenuItem_Index()
                {

                }

                /// <summary>
                /// Output is a JSON object with the four Level fields as numbers, for example
                /// Level1 11, Level2 1, Level3 3, Level4 0.
                /// </summary>
                internal static string MenuIndexToJavaString(MenuItem_Index json)
                {
                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    // A new serializer is made on every call; none is kept between calls.
                    return jsSerializer.Serialize(json);
                }
                /// <summary>
                /// Generic over T, so it can build any type that JavaScriptSerializer can fill, not
                /// only MenuItem_Index.
                /// </summary>
                internal static T JavaStringToMenuIndex<T>(string jsonString)
                {
                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    return jsSerializer.Deserialize<T>(jsonString);
                }


                /// <summary>
                /// Builds the same JSON text without a serializer. It replaces the placeholders A,
                /// B, C and D in turn with each level's decimal string, so (11, 1, 3, 2) gives
                /// {"Level1":11,"Level2":1,"Level3":3,"Level4":2}.
                /// </summary>
                internal static string GetIndexString(int index_level1, int index_level2, int index_level3, int index_level4)
                {
                    // The order of replacements is harmless: inserted values are digits and an
                    // optional minus sign, and the key names contain none of the four capitals, so
                    // later replacements never touch earlier text.
                    return "{\"Level1\":A,\"Level2\":B,\"Level3\":C,\"Level4\":D}".Replace("A", index_level1.ToString()).Replace("B", index_level2.ToString()).Replace("C", index_level3.ToString()).Replace("D", index_level4.ToString());
                }
            }

            public partial class MenuItem
            {

                /// <summary>
                /// Public references from this item to other MenuItem objects, one per direction
                /// named. The ModeItem and Apply subclasses above inherit them.
                /// </summary>
                public MenuItem previousMenu;
                public MenuItem NextMenu;
                public MenuItem LeftMenu;
                public MenuItem RightMenu;

                /// <summary>
                /// Navigation flags read and written from outside the item. Of these, both MenuTask
                /// overrides above touch only isGoToSpecialMenu: they clear it at the start of each
                /// call and set it together with SpecialMenuIndex on a redirect.
                /// </summary>
                public bool isBackToMainMenu;
                public bool isGoToNextMenu;
                public bool isGoToPreviousMenu;
                public bool isGoToSpecialMenu;



            }



        }
    }
}
