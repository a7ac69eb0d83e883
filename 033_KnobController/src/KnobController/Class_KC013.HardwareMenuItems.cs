/*
 * Implements the knob device's main-menu items for hardware monitoring, lighting, OSD control and
 * launching a macro key's target. Each class derives from MenuItem: its constructor sets a
 * four-level menuIndex and navigation flags, and MenuTask acts on the device controller it is
 * given. Most tasks stop the device thread and play a folder of animation frames, or set entries
 * in Device.Dictionary_HWMonitorSwitch and switch the device mode. Transition items play the
 * shared "Transition" frames and record an action name. The lighting items share a mapping:
 * GetDataFromMysticLight's (isScript, index) becomes a menu index with Level1 91 or 81 and Level2
 * index + 1, and the apply item reverses it for SendDataToMysticLight.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using static KnobController.Class_KC013;
using static KnobController.MainWindow;

namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {
            public partial class MenuItem_MacroKey_Key_Apply : MenuItem
            {
                /// <summary>
                /// Plays the frames in ImagePath and then starts _Path as a process, so the
                /// animation is queued before the launch is tried.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImagePath,
                        delayMsPerFrame, false);

                    _Path = _Path.Replace(@"\u0026", "&");
                    // Any exception from Process.Start, such as a missing file, is swallowed, so a
                    // bad path ends after the animation with no error shown.
                    try
                    {
                        System.Diagnostics.Process.Start(_Path);
                    }
                    catch
                    {
                    }
                }
            }


            public class MenuItem_HWMonitor : MenuItem
            {
                /// <summary>
                /// One static index (3, 0, 0, 0) is assigned to each instance built by the
                /// constructor below.
                /// </summary>
                internal static readonly MenuItem_Index _menuIndex = new MenuItem_Index(3, 0, 0, 0);

                public MenuItem_HWMonitor() : base()
                {
                    this.menuIndex = _menuIndex;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // No separator is added by the caller, so the subfolder name carries its own
                    // leading backslash.
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_HWMonitor + "\\300_HWMonitor",
                        delayMsPerFrame, false);
                }
            }


            public class MenuItem_HWMonitor_Transition : MenuItem
            {
                public MenuItem_HWMonitor_Transition() : base()
                {
                    // Set so the item moves to the next menu after its task instead of staying at
                    // this level.
                    this.isGoToNextMenu = true;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Origin + "\\" + "Transition",
                        delayMsPerFrame, false);

                    // The recorded name is "MainMenu_" plus the section, matching the other
                    // transition items in this file.
                    RecordActionData("MainMenu_HWMonitor");
                }
            }


            public class MenuItem_HWMonitor_Apply : MenuItem
            {
                public MenuItem_HWMonitor_Apply() : base()
                {
                    // Cleared so applying does not send the device back to the screen saver.
                    this.isBackToScreenSaver = false;
                }

                /// <summary>
                /// Animate is forced to false first and set back to true only when all twelve
                /// checked switches are off; that case goes to screen-saver mode, and any other
                /// case goes to hardware-monitor mode.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // 如果都是false，直接跳转屏保程序
                    Device.Dictionary_HWMonitorSwitch["Animate"] = false;
                    // For example, if only "Clock" is true the condition fails and
                    // SwitchMode_HWMonitor runs with Animate still false. With every key false,
                    // Animate becomes true and the method returns before reaching
                    // SwitchMode_HWMonitor.
                    if (!Device.Dictionary_HWMonitorSwitch["CPUFrequency"]
                        && !Device.Dictionary_HWMonitorSwitch["CPUTemperature"]
                        && !Device.Dictionary_HWMonitorSwitch["MEMFrequency"]
                        && !Device.Dictionary_HWMonitorSwitch["GPUClock"]
                        && !Device.Dictionary_HWMonitorSwitch["GPUUsage"]
                        && !Device.Dictionary_HWMonitorSwitch["Weather"]
                        && !Device.Dictionary_HWMonitorSwitch["GPUTemperature"]
                        && !Device.Dictionary_HWMonitorSwitch["CPUUsage"]
                        && !Device.Dictionary_HWMonitorSwitch["CPUFan"]
                        && !Device.Dictionary_HWMonitorSwitch["PUMPFan"]
                        && !Device.Dictionary_HWMonitorSwitch["GPUFan"]
                        && !Device.Dictionary_HWMonitorSwitch["Clock"])
                    {
                        Device.Dictionary_HWMonitorSwitch["Animate"] = true;
                        Device.SwitchMode_ScreenSaver();
                        return;
                    }
                    Device.SwitchMode_HWMonitor();
                }
            }


            public class MenuItem_HWMonitor_CPUFrequency : MenuItem
            {
                /// <summary>
                /// These constants give this item the index 3, 1, 0, 0, the same form as the
                /// sibling items that build a new MenuItem_Index(3, n, 0, 0).
                /// </summary>
                const int level1 = 3;
                const int level2 = 1;
                const int level3 = 0;
                const int level4 = 0;
                public MenuItem_HWMonitor_CPUFrequency() : base()
                {
                    // The four levels are written one by one into the existing menuIndex rather
                    // than replaced with a new index.
                    this.menuIndex.Level1 = level1;
                    this.menuIndex.Level2 = level2;
                    this.menuIndex.Level3 = level3;
                    this.menuIndex.Level4 = level4;

                    this.isBackToScreenSaver = false;
                }

                /// <summary>
                /// Chooses CPU frequency as the single readout: it sets that key true and five
                /// other readout keys and Animate false, then switches to hardware-monitor mode.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    // Only seven keys are written here. GPUTemperature, CPUUsage, CPUFan, PUMPFan,
                    // GPUFan and Clock keep whatever values they already had; the same holds for
                    // the sibling items below.
                    Device.Dictionary_HWMonitorSwitch["CPUFrequency"] = true;
                    Device.Dictionary_HWMonitorSwitch["CPUTemperature"] = false;
                    Device.Dictionary_HWMonitorSwitch["MEMFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUClock"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUUsage"] = false;
                    Device.Dictionary_HWMonitorSwitch["Weather"] = false;
                    Device.Dictionary_HWMonitorSwitch["Animate"] = false;
                    Device.SwitchMode_HWMonitor();
                }
            }


            public class MenuItem_HWMonitor_CPUTemperature : MenuItem
            {
                public MenuItem_HWMonitor_CPUTemperature() : base()
                {
                    // Level2 runs 1 to 6 across the single-readout items, ordered by this second
                    // level.
                    this.menuIndex = new MenuItem_Index(3, 2, 0, 0);
                    this.isBackToScreenSaver = false;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.Dictionary_HWMonitorSwitch["CPUFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["CPUTemperature"] = true;
                    Device.Dictionary_HWMonitorSwitch["MEMFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUClock"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUUsage"] = false;
                    Device.Dictionary_HWMonitorSwitch["Weather"] = false;
                    Device.Dictionary_HWMonitorSwitch["Animate"] = false;
                    Device.SwitchMode_HWMonitor();
                }
            }


            public class MenuItem_HWMonitor_MEMFrequency : MenuItem
            {
                public MenuItem_HWMonitor_MEMFrequency() : base()
                {
                    this.menuIndex = new MenuItem_Index(3, 3, 0, 0);
                    this.isBackToScreenSaver = false;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.Dictionary_HWMonitorSwitch["CPUFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["CPUTemperature"] = false;
                    Device.Dictionary_HWMonitorSwitch["MEMFrequency"] = true;
                    Device.Dictionary_HWMonitorSwitch["GPUClock"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUUsage"] = false;
                    Device.Dictionary_HWMonitorSwitch["Weather"] = false;
                    Device.Dictionary_HWMonitorSwitch["Animate"] = false;
                    Device.SwitchMode_HWMonitor();
                }
            }


            public class MenuItem_HWMonitor_GPUClock : MenuItem
            {
                public MenuItem_HWMonitor_GPUClock() : base()
                {
                    this.menuIndex = new MenuItem_Index(3, 4, 0, 0);
                    this.isBackToScreenSaver = false;
                    // Built disabled, although MenuTask still sets up the GPU clock readout if it
                    // is called.
                    this.IsEnabled = false;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.Dictionary_HWMonitorSwitch["CPUFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["CPUTemperature"] = false;
                    Device.Dictionary_HWMonitorSwitch["MEMFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUClock"] = true;
                    Device.Dictionary_HWMonitorSwitch["GPUUsage"] = false;
                    Device.Dictionary_HWMonitorSwitch["Weather"] = false;
                    Device.Dictionary_HWMonitorSwitch["Animate"] = false;
                    Device.SwitchMode_HWMonitor();
                }
            }


            public class MenuItem_HWMonitor_GPUUsage : MenuItem
            {
                public MenuItem_HWMonitor_GPUUsage() : base()
                {
                    this.menuIndex = new MenuItem_Index(3, 5, 0, 0);
                    this.isBackToScreenSaver = false;
                    // Built disabled, in the same way as the GPU clock item.
                    this.IsEnabled = false;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.Dictionary_HWMonitorSwitch["CPUFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["CPUTemperature"] = false;
                    Device.Dictionary_HWMonitorSwitch["MEMFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUClock"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUUsage"] = true;
                    Device.Dictionary_HWMonitorSwitch["Weather"] = false;
                    Device.Dictionary_HWMonitorSwitch["Animate"] = false;
                    Device.SwitchMode_HWMonitor();
                }
            }


            public class MenuItem_HWMonitor_Weather : MenuItem
            {
                public MenuItem_HWMonitor_Weather() : base()
                {
                    this.menuIndex = new MenuItem_Index(3, 6, 0, 0);
                    this.isBackToScreenSaver = false;
                }

                /// <summary>
                /// Sets Weather as the single readout, but unlike its siblings it ends in
                /// screen-saver mode rather than hardware-monitor mode.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.Dictionary_HWMonitorSwitch["CPUFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["CPUTemperature"] = false;
                    Device.Dictionary_HWMonitorSwitch["MEMFrequency"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUClock"] = false;
                    Device.Dictionary_HWMonitorSwitch["GPUUsage"] = false;
                    Device.Dictionary_HWMonitorSwitch["Weather"] = true;
                    Device.Dictionary_HWMonitorSwitch["Animate"] = false;
                    Device.SwitchMode_ScreenSaver();
                }
            }


            public class MenuItem_HWMonitor_Animate : MenuItem
            {
                public MenuItem_HWMonitor_Animate() : base()
                {
                    this.isBackToScreenSaver = false;
                }

                /// <summary>
                /// Changes no switches; it only puts the device into animation mode.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.SwitchMode_PlayAnimate();
                }
            }


            public class MenuItem_MysticLight : MenuItem
            {
                /// <summary>
                /// Unlike the hardware-monitor and OSD indexes, this static field is not readonly,
                /// so it can be reassigned.
                /// </summary>
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(1, 0, 0, 0);

                public MenuItem_MysticLight() : base()
                {
                    this.menuIndex = _menuIndex;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();

                    // 从Cpu灯效获取当前灯效
                    bool isScript;
                    int index;
                    // The two out values choose the frames: a true isScript plays the
                    // "101_MysticLightSync" folder, and false plays "100_MysticLight".
                    GetDataFromMysticLight(out isScript, out index);

                    if (isScript)
                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_MysticLight + "\\101_MysticLightSync",
                                delayMsPerFrame, false);
                    else
                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_MysticLight + "\\100_MysticLight",
                                delayMsPerFrame, false);
                }
            }

            public class MenuItem_MysticLight_Transition : MenuItem
            {
                public MenuItem_MysticLight_Transition() : base()
                {
                    // A fixed index (1, 0, 1, 0) under the lighting entry at (1, 0, 0, 0). The
                    // special index (81, 1, 0, 0) is only a default, because MenuTask overwrites
                    // its first two levels before the jump.
                    menuIndex = new MenuItem_Index(1, 0, 1, 0);
                    isGoToSpecialMenu = true;
                    SpecialMenuIndex = new MenuItem_Index(81, 1, 0, 0);
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Origin + "\\" + "Transition",
                        delayMsPerFrame, false);

                    // 从Cpu灯效获取当前灯效
                    bool isScript;
                    int index;
                    // Reads the current lighting state so the special menu opens on the style now
                    // in use.
                    GetDataFromMysticLight(out isScript, out index);

                    // Maps the state to a menu position: isScript false with index 2 gives Level1
                    // 81 and Level2 3. The lighting style items must use the same numbering for
                    // the jump to land on the current style.
                    SpecialMenuIndex.Level1 = isScript ? 91 : 81;
                    SpecialMenuIndex.Level2 = index + 1;

                    RecordActionData("MainMenu_MysticLight");
                }
            }


            public class MenuItem_MysticLight_LedStyle : MenuItem
            {
                public MenuItem_MysticLight_LedStyle
                    (MenuItem_Index index, string shortPath) : base()
                {
                    menuIndex = index;
                    // The short path is appended with no separator, so it must begin with its own
                    // backslash, as the other hard-coded subfolders here do.
                    AnimationPath = ImageFloderPath_MysticLight + shortPath;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();

                    // Only previews the style's frames; nothing is sent to the lighting until the
                    // apply item runs.
                    Class_KC013_Control.PlayAnimateByImages(AnimationPath,
                        delayMsPerFrame, false);
                }
            }
            public class MenuItem_MysticLight_LedStyle_Apply : MenuItem
            {
                public MenuItem_MysticLight_LedStyle_Apply
                    (MenuItem_Index index, string shortPath) : base()
                {
                    menuIndex = index;
                    AnimationPath = ImageFloderPath_MysticLight + shortPath;
                    // After applying, navigation returns to the previous menu level.
                    isGoToPreviousMenu = true;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // Reverses the transition's mapping: an index of (91, 4, ...) sends script =
                    // true and index 3. Any Level1 other than 91 is sent as non-script, and a
                    // Level2 of 0 would send index -1.
                    SendDataToMysticLight(menuIndex.Level1 == 91, menuIndex.Level2 - 1);

                    Class_KC013_Control.PlayAnimateByImages
                        (AnimationPath, delayMsPerFrame, false);
                }
            }


            public class MenuItem_OSDControl : MenuItem
            {
                /// <summary>
                /// Level1 is 11 here, which matches the "11_0_0_0" prefix of the frame folder
                /// played below.
                /// </summary>
                internal static readonly MenuItem_Index _menuIndex = new MenuItem_Index(11, 0, 0, 0);

                public MenuItem_OSDControl() : base()
                {
                    this.menuIndex = _menuIndex;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // Cleared to -1 on entering the section and again in each monitor item, before
                    // any monitor's frames are shown.
                    Class_KC013.Current_OSDMoinitor = -1;
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_0_0_0_OSDControl",
                        delayMsPerFrame, false);
                }
            }


            public class MenuItem_OSDControl_Transition : MenuItem
            {
                public MenuItem_OSDControl_Transition() : base()
                {
                    // Moves on to the next menu after the transition frames play, as the
                    // hardware-monitor transition does.
                    this.isGoToNextMenu = true;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Origin + "\\" + "Transition",
                        delayMsPerFrame, false);

                    RecordActionData("MainMenu_OSDControl");
                }
            }


            public class MenuItem_OSDControl_Monitor : MenuItem
            {
                /// <summary>
                /// Each monitor item gets its own index and image path, while the animation it
                /// plays is shared by every monitor item.
                /// </summary>
                public MenuItem_OSDControl_Monitor(MenuItem_Index index, string shortPath) : base()
                {
                    menuIndex = index;
                    AnimationPath = ImageFloderPath_OSDControl + shortPath;
                }

                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();

                    Class_KC013.Current_OSDMoinitor = -1;

                    // Every monitor item plays the same generic monitor frames first; the
                    // per-monitor image follows.
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_OSDControl + "\\11_1_0_0_OSDControlMonitor",
                        delayMsPerFrame, false);

                    // Level2 is a one-based position in List_MonitorItem: Level2 3 reads element 2
                    // for the name drawn over "Monitor_B.jpg". A Level2 of 0, or one above the
                    // list's count, throws.
                    Device.DrawString_OSDControl(ImageFloderPath_OSDControl + "\\Monitor_B.jpg",
                        AnimationPath, List_MonitorItem[menuIndex.Level2 - 1].ShowName, 120, 151,
                        255, 255, 255, 20);

                    // AnimationPath is the same path given to DrawString_OSDControl just above, so
                    // the draw call runs before this full-screen display.
                    Class_KC013_Control.iD_USB_show_full_screen_image(AnimationPath);
                }
            }


            public partial class MenuItem_OSDControl_Mode : MenuItem
            {
                /// <summary>
                /// Stores the index and the full image path, joined with no separator, the same way
                /// as the other OSD items.
                /// </summary>
                public MenuItem_OSDControl_Mode(MenuItem_Index index, string shortPath) : base()
                {
                    menuIndex = index;
                    AnimationPath = ImageFloderPath_OSDControl + shortPath;
                }
            }
        }
    }
}
