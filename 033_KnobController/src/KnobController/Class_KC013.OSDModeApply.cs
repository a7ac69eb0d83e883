/*
 * Applies an on-screen-display setting chosen in the knob's menu to one monitor, then plays a
 * feedback animation. MenuTask takes the monitor number from menuIndex.Level2 and the control kind
 * from menuIndex.Level3, and looks up that monitor's capability record in
 * MainMenu.List_MonitorItem. It reads and writes monitor values through OSDControl.GetCommand and
 * OSDControl.SetCommand. Pending choices arrive in shared fields such as Current_GameMode and
 * Current_ProMode, and one-shot flags such as isBrightnessMutex_MovieorHDR suppress a single
 * disable animation. Each call ends by resetting the pending choices to -1, so a stored choice is
 * applied at most once. The second class only stores a menu index.
 */
using System.Management;
using System.IO.Ports;
using Newtonsoft.Json;
using System.Media;
namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {

            public partial class MenuItem_OSDControl_Mode : MainMenu.MenuItem
            {
                /// <summary>
                /// Most cases follow the same steps. First it checks whether another monitor state,
                /// usually HDR, makes the control unusable, and if so shows a disable animation.
                /// Otherwise, when a choice is pending, it reads the monitor's current value, sends
                /// a SetCommand only if that differs from the target code, and plays the item's
                /// animation. A failed GetCommand skips the write but still leads to an animation.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // The device thread is stopped before any monitor command is sent; nothing in
                    // this method starts it again.
                    Device.StopThread();
                    //get current monitor
                    Current_OSDMoinitor = menuIndex.Level2;
                    // ECO mode is switched off before any control is handled, for every control
                    // kind, and only on monitors that declare ECO support.
                    if (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].isEcoModeSupport)
                    {
                        int value;
                        // The out value is meaningful only when GetCommand returns true, which is
                        // why every comparison in this method sits inside a successful read; here
                        // only a read value of exactly 1 triggers the write of 0.
                        if (OSDControl.GetCommand(OSDControl.CMD.ECOMode, out value, menuIndex.Level2 - 1))
                        {
                            if (value == 1)
                            {
                                OSDControl.SetCommand(OSDControl.CMD.ECOMode, 0, menuIndex.Level2 - 1);
                            }
                        }
                    }
                    // Level3 selects the control, and each case maps the pending menu choice to a
                    // raw device code. A break inside a nested if leaves this whole switch, so
                    // blocked controls jump straight to the reset and sleep at the end.
                    switch (menuIndex.Level3)
                    {
                        // Brightness can be blocked twice: first by the Gaming-only check on HDCR,
                        // current mode and pro mode, then by HDR. When neither blocks, nothing is
                        // written to the monitor here; only the animation plays.
                        case (int)EnumOSDControl.Brightness:
                            //for special structure
                            if (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == (int)EnumOSDMode.Gaming)
                            {
                                int value;
                                int curmode;
                                int pro;
                                // The three reads are joined with &&, so a failed HDCR read skips
                                // the other two. Any failure falls through to the HDR check
                                // instead of blocking brightness.
                                if (OSDControl.GetCommand(OSDControl.CMD.HDCR, out value, menuIndex.Level2 - 1) &&
                                    OSDControl.GetCommand(OSDControl.CMD.OSDCurrentMode, out curmode, menuIndex.Level2 - 1) &&
                                    OSDControl.GetCommand(OSDControl.CMD.ProMode,out pro, menuIndex.Level2 - 1))
                                {
                                    // Example: HDCR 0, current mode 20 and pro mode 2 blocks
                                    // brightness; current mode 20 with pro mode 1 does not; HDCR 1
                                    // blocks whatever the other two values are.
                                    if (value == 1 || (curmode >= 10 && pro==2))  // 10,20,30... and 5,7 is SingleColor
                                    {
                                        // The flag is consumed once: when set, this call clears it
                                        // and shows nothing, so the next blocked call shows the
                                        // disable animation again. The same consume-once pattern
                                        // repeats for every *Mutex* flag below.
                                        if (isBrightnessMutex_MovieorHDR)
                                        {
                                            isBrightnessMutex_MovieorHDR = false;
                                        }
                                        else
                                        {
                                            // The disable animation folder is built by appending a
                                            // backslash-separated subfolder name to
                                            // ImageFloderPath_OSDControl.
                                            Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_1_0_Brightness_Disable", delayMsPerFrame, false);
                                        }
                                        // This break exits the outer switch, so the HDR check
                                        // below is skipped and the normal animation is not played.
                                        break;//disable brightness control
                                    }
                                }
                            }
                            //brightness OSD control
                            if (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport)
                            {
                                // HDR blocks brightness only when the monitor supports HDR, the
                                // read succeeds and it returns 1. isBrightnessMutex_MovieorHDR is
                                // shared with the HDCR block, so one set flag absorbs whichever
                                // blocking condition is met first.
                                int hdrMode = 0;
                                if (OSDControl.GetCommand(OSDControl.CMD.HDR, out hdrMode, menuIndex.Level2 - 1))
                                {
                                    if (hdrMode == 1)
                                    {
                                        if (isBrightnessMutex_MovieorHDR)
                                        {
                                            isBrightnessMutex_MovieorHDR = false;
                                        }
                                        else
                                        {
                                            //HDR on
                                            Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_1_0_Brightness_Disable", delayMsPerFrame, false);
                                        }
                                    }
                                    else
                                    {
                                        // Any HDR value other than 1 counts as HDR off and plays
                                        // the item's normal animation.
                                        Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                    }
                                }
                                else
                                {
                                    // A failed HDR read is treated the same as HDR off.
                                    Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                }
                            }
                            else
                            {
                                Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            }
                            break;
                        // Current_GameMode > 0 means a choice is pending. The reset at the end
                        // sets it to -1, so a call without a new choice only plays the animation.
                        case (int)EnumOSDControl.GameMode:
                            if (Current_GameMode > 0)
                            {
                                int value;
                                // Reading first lets the code skip redundant writes. For example,
                                // value 5 with SmartLadder pending sends nothing, and a failed
                                // read sends nothing either.
                                if (OSDControl.GetCommand(OSDControl.CMD.GameMode, out value, menuIndex.Level2 - 1))
                                {
                                    //has set value
                                    switch (Current_GameMode)
                                    {
                                        // Device codes: SmartLadder 5, Balanced 0, BattleRoom 1,
                                        // MOBA_RPG 2, I_FPS 3, HyperFPS 4. Each case writes only
                                        // when the read value differs from its code.
                                        case (int)Menu_OSD_Mode_GameMode.SmartLadder:
                                            if (value != 5)//eSportMode
                                            {
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 5, menuIndex.Level2 - 1);//eSportMode
                                            }
                                            break;
                                        case (int)Menu_OSD_Mode_GameMode.Balanced:
                                            if (value != 0)//Balanced
                                            {
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 0, menuIndex.Level2 - 1);//Balanced
                                            }
                                            break;
                                        case (int)Menu_OSD_Mode_GameMode.BattleRoom:
                                            if (value != 1)//BattleRook
                                            {
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 1, menuIndex.Level2 - 1);//BattleRook
                                            }
                                            break;
                                        case (int)Menu_OSD_Mode_GameMode.I_FPS:
                                            if (value != 3)//iFPS
                                            {
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 3, menuIndex.Level2 - 1);//iFPS
                                            }
                                            break;
                                        case (int)Menu_OSD_Mode_GameMode.HyperFPS:
                                            if (value != 4)//HyperFPS
                                            {
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 4, menuIndex.Level2 - 1);//HyperFPS
                                            }
                                            break;
                                        case (int)Menu_OSD_Mode_GameMode.MOBA_RPG:
                                            if (value != 2)//MOBA_RPG
                                            {
                                                OSDControl.SetCommand(OSDControl.CMD.GameMode, 2, menuIndex.Level2 - 1);//MOBA_RPG
                                            }
                                            break;
                                    }
                                }
                            }
                            // Plays whether or not a choice was pending, read or written.
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                        // HDR blocks ProMode only on monitors whose OSDModeType is not Gaming and
                        // that support HDR, which is the reverse of the NightVersion case below.
                        case (int)EnumOSDControl.ProMode:
                            {
                                int hdrMode = 0;
                                // Short-circuit order matters here. The HDR read is sent only
                                // after both capability checks pass, and a failed read makes the
                                // whole condition false, so the code falls through to the
                                // selection branch.
                                if (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].OSDModeType != (int)EnumOSDMode.Gaming && MainMenu.List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport
                                    && OSDControl.GetCommand(OSDControl.CMD.HDR, out hdrMode, menuIndex.Level2 - 1) && hdrMode == 1)
                                {
                                    // A set isProModeMutex_HDR absorbs one blocked call without
                                    // any animation and is cleared here.
                                    if (isProModeMutex_HDR)
                                    {
                                        isProModeMutex_HDR = false;
                                    }
                                    else
                                    {
                                        //HDR on
                                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_3_0_ProMode_Disable", delayMsPerFrame, false);
                                    }
                                }
                                else
                                {
                                    // With no pending choice (-1 after a previous call), both the
                                    // read and the write are skipped, but AnimationPath still
                                    // plays.
                                    if (Current_ProMode > 0)
                                    {
                                        int value;
                                        // The read command depends on the monitor: CMD.ProMode for
                                        // Gaming monitors and for ModelIndex 63, and
                                        // CMD.ProMode_Creator in every other case. For example, a
                                        // Creator monitor with ModelIndex 63 reads ProMode, while
                                        // one with any other index reads ProMode_Creator.
                                        if (OSDControl.GetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == (int)EnumOSDMode.Gaming || MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, out value, menuIndex.Level2 - 1))
                                        {
                                            // The same Current_ProMode number is read through a
                                            // different enum for each OSDModeType (mode0, mode1,
                                            // CorpModeA). A type other than Gaming, Creator or
                                            // Commercial matches no case, so nothing is written.
                                            switch (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].OSDModeType)
                                            {
                                                case (int)EnumOSDMode.Gaming://mode0
                                                    switch (Current_ProMode)
                                                    {
                                                        // Gaming codes: Standard 0, SingleColor 1, Graphics
                                                        // 2, Photography 3, Turbo 4, Cinema 5, Movie 6. All
                                                        // Gaming writes go to CMD.ProMode.
                                                        case (int)Menu_OSD_Mode_Promode_mode0.Standard:
                                                            if (value != 0)//Standard
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 0, menuIndex.Level2 - 1);//Standard
                                                            }
                                                            break;
                                                        // SingleColor, Graphics and Photography send codes
                                                        // 1, 2 and 3, the same codes that SRGB, BT709 and
                                                        // AdobeRGB send below.
                                                        case (int)Menu_OSD_Mode_Promode_mode0.SingleColor:
                                                            if (value != 1)//SingleColor
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 1, menuIndex.Level2 - 1);//SingleColor
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode0.Graphics:
                                                            if (value != 2)//Graphics
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 2, menuIndex.Level2 - 1);//Graphics
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode0.Photography:
                                                            if (value != 3)//Photography
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 3, menuIndex.Level2 - 1);//Photography
                                                            }
                                                            break;

                                                        case (int)Menu_OSD_Mode_Promode_mode0.Turbo:
                                                            if (value != 4)//Turbo
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 4, menuIndex.Level2 - 1);//Turbo
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode0.Cinema:
                                                            if (value != 5)//Cinema
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 5, menuIndex.Level2 - 1);//Cinema
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode0.Movie:
                                                            if (value != 6)//Movie
                                                            {
                                                                // Movie sends 5, the same code Cinema sends, on
                                                                // ModelIndex 128 and 100, and 6 on every other
                                                                // Gaming monitor; the guard before it compares
                                                                // against 6.
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 128 || MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex==100 ? 5 : 6, menuIndex.Level2 - 1);//Movie
                                                            }
                                                            break;
                                                        // SRGB reuses code 1 and is written to the same
                                                        // CMD.ProMode command as SingleColor.
                                                        case (int)Menu_OSD_Mode_Promode_mode0.SRGB:
                                                            if (value != 1)//sRGB
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 1, menuIndex.Level2 - 1);//sRGB
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode0.BT709:
                                                            if (value != 2)//BT709
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 2, menuIndex.Level2 - 1);//BT709
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode0.AdobeRGB:
                                                            if (value != 3)//AdobeRGB
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 3, menuIndex.Level2 - 1);//AdobeRGB
                                                            }
                                                            break;
                                                    }
                                                    break;
                                                // Creator codes: Standard 0, Web 1, Reading 2, Media
                                                // 3, Benchmark 4, Coding 5, Movie 5, Gaming 6,
                                                // Cinema 8. Coding and Movie send the same code.
                                                case (int)EnumOSDMode.Creator://mode1
                                                    switch (Current_ProMode)
                                                    {
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Standard:
                                                            if (value != 0)//Standard
                                                            {
                                                                // Each Creator write repeats the ModelIndex 63 test,
                                                                // so the write goes to the same command the read
                                                                // used: ProMode on model 63, ProMode_Creator
                                                                // otherwise.
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 0, menuIndex.Level2 - 1);//Standard
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Cinema:
                                                            if (value != 8)//Cinema
                                                            {
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 8, menuIndex.Level2 - 1);//Cinema
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Benchmark:
                                                            if (value != 4)//Benchmark
                                                            {
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 4, menuIndex.Level2 - 1);//Benchmark
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Coding:
                                                            if (value != 5)//Coding
                                                            {
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 5, menuIndex.Level2 - 1);//Coding
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Media:
                                                            if (value != 3)//Media
                                                            {
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 3, menuIndex.Level2 - 1);//Media
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Web:
                                                            if (value != 1)//Web
                                                            {
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 1, menuIndex.Level2 - 1);//Web
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Reading:
                                                            if (value != 2)//Reading
                                                            {
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 2, menuIndex.Level2 - 1);//Reading
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Gaming:
                                                            if (value != 6)//Gaming
                                                            {
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 6, menuIndex.Level2 - 1);//Gaming
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_mode1.Movie:
                                                            if (value != 5)//Movie
                                                            {
                                                                OSDControl.SetCommand(MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 63 ? OSDControl.CMD.ProMode : OSDControl.CMD.ProMode_Creator, 5, menuIndex.Level2 - 1);//Movie
                                                            }
                                                            break;
                                                    }
                                                    break;
                                                // Commercial writes always go to CMD.ProMode.
                                                // ModelIndex 134 and 133 use a second code table:
                                                // Standard 1, Media 2, Cinema 3, Benchmark 4, Coding
                                                // 5. Other models use Standard 0, Media 3, Benchmark
                                                // 5, Coding 6, Cinema 9. Web 1 and Reading 2 are the
                                                // same on both.
                                                case (int)EnumOSDMode.Commercial:
                                                    switch (Current_ProMode)
                                                    {
                                                        case (int)Menu_OSD_Mode_Promode_CorpModeA.Standard:
                                                            if (value != 0)//Standard
                                                            {
                                                                // Example: Standard on ModelIndex 134 sends 1, and
                                                                // on any other index sends 0. The guard compares
                                                                // against 0 in both cases.
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133 ? 1 : 0, menuIndex.Level2 - 1);//Standard
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_CorpModeA.Cinema:
                                                            if (value != 9)//Cinema
                                                            {
                                                                // Example: Cinema on ModelIndex 133 sends 3, and on
                                                                // other models sends 9.
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133 ? 3 : 9, menuIndex.Level2 - 1);//Cinema
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_CorpModeA.Benchmark:
                                                            if (value != 5)//Benchmark
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133 ? 4 : 5, menuIndex.Level2 - 1);//Benchmark
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_CorpModeA.Coding:
                                                            if (value != 6)//Coding
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133 ? 5 : 6, menuIndex.Level2 - 1);//Coding
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_CorpModeA.Media:
                                                            if (value != 3)//Media
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 134 || MainMenu.List_MonitorItem[menuIndex.Level2 - 1].ModelIndex == 133 ? 2 : 3, menuIndex.Level2 - 1);//Media
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_CorpModeA.Web:
                                                            if (value != 1)//Web
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 1, menuIndex.Level2 - 1);//Web
                                                            }
                                                            break;
                                                        case (int)Menu_OSD_Mode_Promode_CorpModeA.Reading:
                                                            if (value != 2)//Reading
                                                            {
                                                                OSDControl.SetCommand(OSDControl.CMD.ProMode, 2, menuIndex.Level2 - 1);//Reading
                                                            }
                                                            break;
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    // Plays after any write attempt, and also when no choice is
                                    // pending; only the HDR-blocked branch above skips it.
                                    Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                }
                                break;
                            }
                        // HDR blocks Night Vision only on Gaming monitors that support HDR and
                        // report HDR value 1; on every other monitor the pending choice is
                        // applied.
                        case (int)EnumOSDControl.NightVersion:
                            {
                                int hdrMode = 0;
                                if (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == (int)EnumOSDMode.Gaming && MainMenu.List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport
                                    && OSDControl.GetCommand(OSDControl.CMD.HDR, out hdrMode, menuIndex.Level2 - 1) && hdrMode == 1)
                                {
                                    // A set isNightVersionMutex_HDR absorbs one blocked call and
                                    // is cleared, so the following blocked call plays the disable
                                    // animation.
                                    if (isNightVersionMutex_HDR)
                                    {
                                        isNightVersionMutex_HDR = false;
                                    }
                                    else
                                    {
                                        //HDR on
                                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_7_0_NightVersion_Disable", delayMsPerFrame, false);
                                    }
                                }
                                else
                                {
                                    // Night vision codes: Low 0, MID 1, HIGH 2, Max 3, and Recover
                                    // sends 4.
                                    int value;
                                    if (Current_OSDNightVersion > 0)
                                    {
                                        if (OSDControl.GetCommand(OSDControl.CMD.NightVision, out value, menuIndex.Level2 - 1))
                                        {
                                            switch (Current_OSDNightVersion)
                                            {
                                                case (int)Menu_OSD_Mode_NightVersion.Low:
                                                    if (value != 0)//Low
                                                    {
                                                        OSDControl.SetCommand(OSDControl.CMD.NightVision, 0, menuIndex.Level2 - 1);//Low
                                                    }
                                                    break;
                                                case (int)Menu_OSD_Mode_NightVersion.MID:
                                                    if (value != 1)//MID
                                                    {
                                                        OSDControl.SetCommand(OSDControl.CMD.NightVision, 1, menuIndex.Level2 - 1);//MID
                                                    }
                                                    break;
                                                case (int)Menu_OSD_Mode_NightVersion.HIGH:
                                                    if (value != 2)//HIGH
                                                    {
                                                        OSDControl.SetCommand(OSDControl.CMD.NightVision, 2, menuIndex.Level2 - 1);//HIGH
                                                    }
                                                    break;
                                                case (int)Menu_OSD_Mode_NightVersion.Max:
                                                    if (value != 3)//Max
                                                    {
                                                        OSDControl.SetCommand(OSDControl.CMD.NightVision, 3, menuIndex.Level2 - 1);//Max
                                                    }
                                                    break;
                                                case (int)Menu_OSD_Mode_NightVersion.Recover:
                                                    // Recover maps to device code 4, which the
                                                    // surrounding comments call Normal.
                                                    if (value != 4)//Normal.
                                                    {
                                                        OSDControl.SetCommand(OSDControl.CMD.NightVision, 4, menuIndex.Level2 - 1);//Normal.

                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    // Plays for every non-blocked call, whether or not a choice
                                    // was pending or the read succeeded.
                                    Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                }

                                break;
                            }
                        // Response time is blocked by PIP/PBP rather than HDR: any nonzero PIPPBP
                        // value on a monitor that supports it counts as active. A failed PIPPBP
                        // read does not block, and the code goes on to the response-time write.
                        case (int)EnumOSDControl.RespenseTime:
                            if (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].isPIPPBPSupport)
                            {
                                int value;
                                if (OSDControl.GetCommand(OSDControl.CMD.PIPPBP, out value, menuIndex.Level2 - 1))
                                {
                                    if (value != 0)
                                    {
                                        // As with the HDR flags, a set isResponseTimeMutex_PIPPBP
                                        // is cleared here and suppresses the disable animation for
                                        // this call only.
                                        if (isResponseTimeMutex_PIPPBP)
                                        {
                                            isResponseTimeMutex_PIPPBP = false;
                                        }
                                        else
                                        {
                                            Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_8_0_ResponseTime_Disable", delayMsPerFrame, false);
                                        }
                                        // Leaves the switch before the write and before the
                                        // response-time animation. Only the disable animation is
                                        // shown, or nothing when the flag was set.
                                        break;
                                    }
                                }
                            }
                            if (Current_OSDResponseTime > 0)
                            {
                                int value;
                                if (OSDControl.GetCommand(OSDControl.CMD.ResponseTime, out value, menuIndex.Level2 - 1))
                                {
                                    // setvalue starts at 0, so a pending value that matches none
                                    // of the three cases is treated as Normal and sends 0 whenever
                                    // the monitor reports anything else.
                                    int setvalue = 0;
                                    switch (Current_OSDResponseTime)
                                    {
                                        case (int)Menu_OSD_Mode_ResponseTime.Normal:
                                            setvalue = 0;
                                            break;
                                        case (int)Menu_OSD_Mode_ResponseTime.Faster:
                                            setvalue = 1;
                                            break;
                                        case (int)Menu_OSD_Mode_ResponseTime.Fastest:
                                            setvalue = 2;
                                            break;

                                    }
                                    // Example: Fastest pending and a read value of 1 sends 2; a
                                    // read value of 2 sends nothing.
                                    if (setvalue != value)
                                    {
                                        OSDControl.SetCommand(OSDControl.CMD.ResponseTime, setvalue, menuIndex.Level2 - 1);
                                    }
                                }
                            }

                            // This case plays a fixed folder under ImageFloderPath_OSDControl
                            // instead of AnimationPath, even when a value was just written.
                            Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_8_0_ResponseTime", delayMsPerFrame, false);
                            break;
                        // OptixScope writes no value here. HDR blocks it only on Gaming monitors
                        // that support HDR and report value 1; every other path plays
                        // AnimationPath.
                        case (int)EnumOSDControl.OptixScope:
                            if (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].OSDModeType == (int)EnumOSDMode.Gaming && MainMenu.List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport)
                            {
                                int hdrMode = 0;
                                if (OSDControl.GetCommand(OSDControl.CMD.HDR, out hdrMode, menuIndex.Level2 - 1))
                                {
                                    if (hdrMode == 1)
                                    {
                                        // A set isOptixScopeMutex_HDR is cleared and suppresses
                                        // the disable animation for this one call.
                                        if (isOptixScopeMutex_HDR)
                                        {
                                            isOptixScopeMutex_HDR = false;
                                        }
                                        else
                                        {
                                            //HDR on
                                            Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_9_0_OptixScope_Disable", delayMsPerFrame, false);
                                        }
                                    }
                                    else
                                    {
                                        Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                    }
                                }
                                else
                                {
                                    // A failed HDR read is treated as HDR off.
                                    Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                }
                            }
                            else
                            {
                                Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            }
                            break;
                        // PIPPBP is blocked by HDR on any monitor that supports HDR, whatever its
                        // OSDModeType, and this case writes nothing itself.
                        case (int)EnumOSDControl.PIPPBP:
                            if (MainMenu.List_MonitorItem[menuIndex.Level2 - 1].isHDRSupport)
                            {
                                int hdrMode = 0;
                                if (OSDControl.GetCommand(OSDControl.CMD.HDR, out hdrMode, menuIndex.Level2 - 1))
                                {
                                    if (hdrMode == 1)
                                    {
                                        // A set isPIPPBPMutex_HDR is cleared and suppresses the
                                        // disable animation for this one call.
                                        if (isPIPPBPMutex_HDR)
                                        {
                                            isPIPPBPMutex_HDR = false;
                                        }
                                        else
                                        {
                                            //HDR on
                                            Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_10_0_PIPPBP_Disable", delayMsPerFrame, false);
                                        }
                                    }
                                    else
                                    {
                                        Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                    }
                                }
                                else
                                {
                                    Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                                }
                            }
                            else
                            {
                                Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            }
                            break;
                        // Control kinds without their own case only play the item's animation;
                        // apart from the ECO-mode step, no monitor command runs for them.
                        default:
                            Class_KC013_Control.PlayAnimateByImages(AnimationPath, delayMsPerFrame, false);
                            break;
                    }
                    // Every pending choice is reset to -1 after every case, blocked ones included.
                    // That makes the > 0 guards fail on later calls until new choices are stored,
                    // so a stored selection is not resent.
                    Current_GameMode = -1;
                    Current_ProMode = -1;
                    Current_OSDNightVersion = -1;
                    Current_OSDResponseTime = -1;

                    // Blocks the calling thread for 100 ms after the commands and the animation
                    // call, before returning.
                    System.Threading.Thread.Sleep(100);
                }
            }
            public partial class MenuItem_OSDControl_Transition_OSDControl_ModeItem : MenuItem
            {
                /// <summary>
                /// Only stores the given index in menuIndex; no other state is set here.
                /// </summary>
                public MenuItem_OSDControl_Transition_OSDControl_ModeItem(MenuItem_Index index)
                {
                    menuIndex = index;
                }
            }

        }
    }
}
