/*
 * Defines the MainMenu items for several features: pausing and resuming the count-down timer,
 * releasing memory, the AI engine switch, and the Obnenex and Scenario profile pickers. Each is a
 * MenuItem subclass whose MenuTask drives the device screen. Most MenuTask bodies first call
 * Device.StopThread and then play a numbered image sequence through
 * Class_KC013_Control.PlayAnimateByImages. The Apply items also change state by writing a registry
 * value, sending a command through CS_CommonAPI.C_Client, or releasing memory. Items are tied to
 * screens by a four-part MenuItem_Index whose first part is per feature (4 Obnenex, 7 Scenario, 9
 * memory, 12 AI engine) and whose second part is per option. Navigation is requested through
 * inherited flags such as isGoToPreviousMenu, isGoToNextMenu and isGoToSpecialMenu, and
 * IsAIEngineOn is shared so the switch item must run before the apply item.
 */
using System;
using System.Management;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CorpImageLogic;
using Microsoft.Win32;
using Timer = System.Timers.Timer;


namespace KnobController
{
    #region Main
    public partial class Class_KC013
    {
        #region Main Menu
        public partial class MainMenu
        {
            #region MenuItem_Timer_CountDown
            public partial class MenuItem_CountDownTimer_Pause : MenuItem
            {
                /// <summary>
                /// Stops the device thread, then branches on the timer state. In the alarm state it
                /// only marks the item to return to the previous menu. Otherwise it pauses the
                /// timer and shows a still frame with the remaining time drawn on it.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    if (Device.countDownTimer.isAlarm)
                    {
                        // The flag is written on both branches because the same item object can
                        // run many times and must not keep the value from an earlier call; in the
                        // alarm state nothing is drawn and the timer is not paused.
                        isGoToPreviousMenu = true;
                    }
                    else
                    {
                        isGoToPreviousMenu = false;
                        // Pausing first freezes CountingTime, so the minutes and seconds read
                        // below match what stays on screen.
                        Device.countDownTimer.Pause();

                        // Folds hours into the minute field by adding 60 whenever Hours is
                        // positive. 1 h 5 m 7 s gives 65, 0 h 5 m 7 s gives 5, and Hours of 2 with
                        // 5 minutes also gives 65.
                        int iMinute = (Device.countDownTimer.CountingTime.Hours > 0 ? 60 : 0) + Device.countDownTimer.CountingTime.Minutes;
                        // D2 pads each part to at least two digits, so 5 minutes 7 seconds becomes
                        // "05:07"; a minute value above 99, such as 119 from 1 h 59 m, prints as
                        // three digits.
                        string strTExt = iMinute.ToString("D2") + ":" + Device.countDownTimer.CountingTime.Seconds.ToString("D2");

                        // Draws the time in white at (75,144), size 30, with the Pause_B image and
                        // the Pause_BF path; that same Pause_BF path is shown full screen once the
                        // pause animation has played.
                        Device.DrawString(ImageFloderPath_CountDownTimer + "\\Pause_B.jpg",
                                            ImageFloderPath_CountDownTimer + "\\Pause_BF.jpg",
                                            strTExt,
                                            x: 75, y: 144,
                                            r: 255, g: 255, b: 255, FontSize: 30);

                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_CountDownTimer + "\\10-6-0_CountDownTimer_Pause",
                                                                delayMsPerFrame, false);
                        // Shown after the animation so the screen ends on the Pause_BF image.
                        Class_KC013_Control.iD_USB_show_full_screen_image(ImageFloderPath_CountDownTimer + "\\Pause_BF.jpg");
                    }
                }
            }
            /// <summary>
            /// Resumes the paused count-down timer; its constructor pins index 10,7,0,0 and clears
            /// isBackToScreenSaver.
            /// </summary>
            public class MenuItem_CountDownTimer_Continue : MenuItem
			{
                public MenuItem_CountDownTimer_Continue()
				{
                    menuIndex = new MenuItem_Index(10, 7, 0, 0);
                    isBackToScreenSaver = false;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // Continue runs before SwitchMode_CountDownTimer so the timer is already
                    // running again when the count-down mode takes over.
                    Device.countDownTimer.Continue();
                    Device.SwitchMode_CountDownTimer();
                }
            }
            #endregion


            #region MenuItem_FreeUpMemory
            /// <summary>
            /// Entry screen of the memory feature at 9,0,0,0, disabled through IsEnabled in its
            /// constructor; its task only plays the 900_FreeUpMemory sequence.
            /// </summary>
            public class MenuItem_FreeUpMemory : MenuItem
            {
                /// <summary>
                /// Static and internal, so one MenuItem_Index object is shared by every instance
                /// and can be reached by other code in the assembly without creating an item.
                /// </summary>
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(9, 0, 0, 0);
                public MenuItem_FreeUpMemory()
                {
                    menuIndex = _menuIndex;
                    this.IsEnabled = false;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // Plays the sequence with delayMsPerFrame between frames; every
                    // PlayAnimateByImages call in this file passes false as the last argument.
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_FreeUpMemory + "\\900_FreeUpMemory",
                                                            delayMsPerFrame, false);
                }
            }
			/// <summary>
			/// Plays the shared Transition sequence and records the MainMenu_FreeUpMemory action;
			/// it sets no menuIndex in its constructor and, like the other Transition items here,
			/// does not call Device.StopThread first.
			/// </summary>
			public class MenuItem_FreeUpMemory_Transition : MenuItem
			{
                public MenuItem_FreeUpMemory_Transition()
				{
                    // Unlike the Obnenex and Scenario transitions, this one goes to the next menu
                    // instead of a computed special index.
                    isGoToNextMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Origin + "\\Transition",
                                                           delayMsPerFrame, false);
                    // Recorded after the animation, so the action is logged only if the transition
                    // finished playing without throwing.
                    RecordActionData("MainMenu_FreeUpMemory");
                }
            }
            /// <summary>
            /// Releases memory and shows the amount freed for about three seconds before returning
            /// to the previous menu, a flag fixed once in the constructor.
            /// </summary>
            public class MenuItem_FreeUpMemory_Apply : MenuItem
            {
                public MenuItem_FreeUpMemory_Apply()
                {
                    menuIndex = new MenuItem_Index(9, 1, 0, 0);
                    isGoToPreviousMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // The log line below reports this value in megabytes.
                    float fMemory = FreeUpMemory.FreeMemory();
                    // Same test as fMemory > 1000. Larger amounts print with more digits, so the
                    // text starts further left, at x 63 instead of x 75. For example, 1500 goes to
                    // x 63 and 850 to x 75.
                    if ((fMemory / 1000.0f) > 1.0f)
                    {
                        // F0 rounds to a whole number with no decimals, so 1500.6 prints as
                        // "1501"; only the x position differs between the two branches.
                        Device.DrawString(ImageFloderPath_FreeUpMemory + "\\910_FreeUpMemory_Apply\\freeupmemory_B.jpg",
                                          ImageFloderPath_FreeUpMemory + "\\910_FreeUpMemory_Apply\\freeupmemory_F.jpg",
                                          fMemory.ToString("F0"),
                                          x: 63, y: 95,
                                          r: 255, g: 255, b: 255, FontSize: 48);
                    }
                    else
                    {
                        Device.DrawString(ImageFloderPath_FreeUpMemory + "\\910_FreeUpMemory_Apply\\freeupmemory_B.jpg",
                                          ImageFloderPath_FreeUpMemory + "\\910_FreeUpMemory_Apply\\freeupmemory_F.jpg",
                                          fMemory.ToString("F0"),
                                          x: 75, y: 95,
                                          r: 255, g: 255, b: 255, FontSize: 48);
                    }

                    // The animation plays after the text is drawn, and the same freeupmemory_F
                    // path is shown full screen once it ends.
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_FreeUpMemory + "\\910_FreeUpMemory_Apply",
                                                            delayMsPerFrame, false);

                    // SpinUntil with a condition that never becomes true always runs its full
                    // timeout, so this is a blocking pause of delayMsPerFrame milliseconds on the
                    // calling thread.
                    System.Threading.SpinWait.SpinUntil(() => false, delayMsPerFrame);

                    Class_KC013_Control.iD_USB_show_full_screen_image(ImageFloderPath_FreeUpMemory + "\\910_FreeUpMemory_Apply\\freeupmemory_F.jpg");

                    // Holds the result screen for 3000 ms, also blocking, before the log write and
                    // before MenuTask returns.
                    System.Threading.SpinWait.SpinUntil(() => false, 3000);

                    // fMemory is formatted with the default float format here, so the log can show
                    // decimals that the on-screen F0 text rounded away.
                    Class_API.Class_Log.Print(string.Format("FreeUpMemory Trigger : {0} MB memories has been released.", fMemory));
                }
            }
            #endregion

            #region MenuItem_AIEngine
            /// <summary>
            /// Entry screen of the AI engine feature at 12,0,0,0, disabled in its constructor; its
            /// task only plays the 12_0_0_0 sequence.
            /// </summary>
            public class MenuItem_AIEngine : MenuItem
            {
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(12, 0, 0, 0);
                public MenuItem_AIEngine()
                {
                    menuIndex = _menuIndex;
                    this.IsEnabled = false;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_AIEngine + "\\12_0_0_0_AIEngine",
                                                            delayMsPerFrame, false);
                }
            }
            /// <summary>
            /// Shows whether the AI engine is currently on or off and stores that state in
            /// IsAIEngineOn for MenuItem_AIEngine_Apply.
            /// </summary>
            public class MenuItem_AIEngine_Switch : MenuItem
            {
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(12, 1, 0, 0);
                public MenuItem_AIEngine_Switch()
                {
                    menuIndex = _menuIndex;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // The transition plays before the registry read, so the on/off state is
                    // fetched only after it finishes.
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Origin + "\\Transition",
                                                           delayMsPerFrame, false);

                    // Reads Switch_Master under the AI Engine component key; only the value 1
                    // counts as on, so 0, 2 or any other integer the read returns is treated as
                    // off.
                    IsAIEngineOn = Common_API.GetRegKey_Int(DataCenter.Path_Reg_MC + "\\Component\\AI Engine", "Switch_Master") == 1 ? true : false;

                    // Picks the 12_1 on-screen or the 12_2 off-screen sequence; the Apply item's
                    // OnToOff and OffToOn sequences use the same 12_1 and 12_2 prefixes.
                    if (IsAIEngineOn)
                    {
                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_AIEngine + "\\12_1_0_0_AIEngine_On",
                                                        delayMsPerFrame, false);
                    }
                    else
                    {
                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_AIEngine + "\\12_2_0_0_AIEngine_Off",
                                                        delayMsPerFrame, false);
                    }

                    RecordActionData("MainMenu_AIEngine");
                }
            }
            /// <summary>
            /// Toggles the AI engine to the opposite of IsAIEngineOn without reading the registry
            /// itself; the value it acts on is whatever MenuItem_AIEngine_Switch stored last.
            /// </summary>
            public class MenuItem_AIEngine_Apply : MenuItem
            {
                public MenuItem_AIEngine_Apply()
                {
                    // Unlike the other items here, the first index part comes from
                    // MaxStyleNumber_Sync rather than a literal.
                    menuIndex = new MenuItem_Index(MaxStyleNumber_Sync, 1, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();

                    // When on, the OnToOff sequence plays, then Set_AIEngine_Switch(false) and the
                    // AIEngine_Off record follow; when off, the reverse happens. IsAIEngineOn is
                    // left as it was until the switch item re-reads the registry.
                    if (IsAIEngineOn)
                    {
                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_AIEngine + "\\12_1_1_0_AIEngine_OnToOff",
                                                                delayMsPerFrame, false);
                        // The animation plays before the switch is set, so the new state is
                        // written only after the OnToOff sequence returns.
                        Class_KC013.MainMenu.Set_AIEngine_Switch(false);
                        RecordActionData("AIEngine_Off");
                    }
                    else
                    {
                        Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_AIEngine + "\\12_2_1_0_AIEngine_OffToOn",
                                                                delayMsPerFrame, false);
                        Class_KC013.MainMenu.Set_AIEngine_Switch(true);
                        RecordActionData("AIEngine_On");
                    }
                }
            }
            #endregion


            #region MenuItem_Obnenex
            /// <summary>
            /// Entry screen of the Obnenex profiles at 4,0,0,0, disabled in its constructor.
            /// </summary>
            public class MenuItem_Obnenex : MenuItem
            {
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(4, 0, 0, 0);
                public MenuItem_Obnenex()
                {
                    menuIndex = _menuIndex;
                    IsEnabled = false;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\400_Obnenex",
                                                            delayMsPerFrame, false);
                }
            }
			/// <summary>
			/// Jumps straight to the option screen matching the current profile, through
			/// isGoToSpecialMenu and the SpecialMenuIndex computed in MenuTask.
			/// </summary>
			public class MenuItem_Obnenex_Transition : MenuItem
			{
                public MenuItem_Obnenex_Transition()
				{
                    isGoToSpecialMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
					try
					{
						// The checks below are case-insensitive substring tests in a fixed order,
						// and the first name found wins. "GAMING" maps to 4,2, and a value holding
						// both "Music" and "Gaming" maps to 4,1.
						string strTemp = Common_API.GetRegKey_String(DataCenter.Path_Reg_Obnenex, "CurrentProfile");
						if (strTemp.IndexOf("Music", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(4, 1, 0, 0);
						}
						else if (strTemp.IndexOf("Gaming", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(4, 2, 0, 0);
						}
						else if (strTemp.IndexOf("Movie", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(4, 3, 0, 0);
						}
						else if (strTemp.IndexOf("Communication", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(4, 4, 0, 0);
						}
						else if (strTemp.IndexOf("Smart", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(4, 5, 0, 0);
						}
						else
						{
							// Any value that names none of the five profiles falls back to the
							// Music screen, 4,1,0,0.
							SpecialMenuIndex = new MenuItem_Index(4, 1, 0, 0);
						}
						// Played only after SpecialMenuIndex is set, so a failure in the animation
						// still leaves the new index in place.
						Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Origin + "\\Transition",
															   delayMsPerFrame, false);
                        RecordActionData("MainMenu_Obnenex");
                    }
					catch (Exception Ex)
					{
						// An exception from the registry read or the string tests skips the
						// assignment, the animation and the record, and SpecialMenuIndex keeps its
						// earlier value; GetCurrentMethod().Name gives "MenuTask" here.
						Class_API.Class_Log.Print("MenuItem_Obnenex_Transition " + MethodBase.GetCurrentMethod().Name + " Error : " + Ex.ToString());
					}
                }
            }

            /// <summary>
            /// Music option screen at 4,1,0,0; the Transition item jumps here for a Music profile
            /// and for any profile it does not recognise.
            /// </summary>
            public class MenuItem_Obnenex_Music : MenuItem
            {
                public MenuItem_Obnenex_Music()
                {
                    menuIndex = new MenuItem_Index(4, 1, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\410_Music",
                                                            delayMsPerFrame, false);
                }
            }
            /// <summary>
            /// Applies the Music profile at the option's index with third part 1, then returns to
            /// the previous menu.
            /// </summary>
            public class MenuItem_Obnenex_Music_Apply : MenuItem
            {
                public MenuItem_Obnenex_Music_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(4, 1, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\411_Music_Apply",
                                                            delayMsPerFrame, false);
                    // Writes the value named Profile, while the transition reads CurrentProfile;
                    // the write happens only after the 411 animation has played.
                    Common_API.SetRegKey(DataCenter.Path_Reg_Obnenex, "Profile", "Music", Microsoft.Win32.RegistryValueKind.String);
                }
            }

            /// <summary>
            /// Gaming option screen at 4,2,0,0, the target for a profile containing "Gaming".
            /// </summary>
            public class MenuItem_Obnenex_Gaming : MenuItem
            {
                public MenuItem_Obnenex_Gaming()
                {
                    menuIndex = new MenuItem_Index(4, 2, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\420_Gaming",
                                                            delayMsPerFrame, false);
                }
            }
            /// <summary>
            /// Same pattern as the Music apply item, with index 4,2,1,0, the 421 sequence and
            /// "Gaming" written to Profile.
            /// </summary>
            public class MenuItem_Obnenex_Gaming_Apply : MenuItem
            {
                public MenuItem_Obnenex_Gaming_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(4, 2, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\421_Gaming_Apply",
                                                            delayMsPerFrame, false);
                    Common_API.SetRegKey(DataCenter.Path_Reg_Obnenex, "Profile", "Gaming", Microsoft.Win32.RegistryValueKind.String);
                }
            }


            /// <summary>
            /// Movie option screen at 4,3,0,0, the target for a profile containing "Movie".
            /// </summary>
            public class MenuItem_Obnenex_Movie : MenuItem
            {
                public MenuItem_Obnenex_Movie()
                {
                    menuIndex = new MenuItem_Index(4, 3, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\430_Movie",
                                                            delayMsPerFrame, false);
                }
            }
            /// <summary>
            /// Applies the Movie profile the same way: the 431 sequence, then "Movie" written to
            /// Profile, then back to the previous menu.
            /// </summary>
            public class MenuItem_Obnenex_Movie_Apply : MenuItem
            {
                public MenuItem_Obnenex_Movie_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(4, 3, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\431_Movie_Apply",
                                                            delayMsPerFrame, false);
                    Common_API.SetRegKey(DataCenter.Path_Reg_Obnenex, "Profile", "Movie", Microsoft.Win32.RegistryValueKind.String);
                }
            }


            /// <summary>
            /// Communication option screen at 4,4,0,0.
            /// </summary>
            public class MenuItem_Obnenex_Communication : MenuItem
            {
                public MenuItem_Obnenex_Communication()
                {
                    menuIndex = new MenuItem_Index(4, 4, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\440_Communication",
                                                            delayMsPerFrame, false);
                }
            }
            /// <summary>
            /// Applies the Communication profile: the 441 sequence, then "Communication" written to
            /// Profile.
            /// </summary>
            public class MenuItem_Obnenex_Communication_Apply : MenuItem
            {
                public MenuItem_Obnenex_Communication_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(4, 4, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\441_Communication_Apply",
                                                            delayMsPerFrame, false);
                    Common_API.SetRegKey(DataCenter.Path_Reg_Obnenex, "Profile", "Communication", Microsoft.Win32.RegistryValueKind.String);
                }
            }


            /// <summary>
            /// Smart option screen at 4,5,0,0, the last of the five profile checks in the
            /// Transition item.
            /// </summary>
            public class MenuItem_Obnenex_Smart : MenuItem
            {
                public MenuItem_Obnenex_Smart()
                {
                    menuIndex = new MenuItem_Index(4, 5, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\450_Smart",
                                                            delayMsPerFrame, false);
                }
            }
            /// <summary>
            /// Applies the Smart profile: the 451 sequence, then "Smart" written to Profile.
            /// </summary>
            public class MenuItem_Obnenex_Smart_Apply : MenuItem
            {
                public MenuItem_Obnenex_Smart_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(4, 5, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Obnenex + "\\451_Smart_Apply",
                                                            delayMsPerFrame, false);
                    Common_API.SetRegKey(DataCenter.Path_Reg_Obnenex, "Profile", "Smart", Microsoft.Win32.RegistryValueKind.String);
                }
            }
            #endregion MenuItem_Obnenex

            #region MenuItem_Scenario
            /// <summary>
            /// Entry screen of the Scenario modes at 7,0,0,0, disabled in its constructor.
            /// </summary>
            public class MenuItem_Scenario : MenuItem
            {
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(7, 0, 0, 0);
                public MenuItem_Scenario()
                {
                    menuIndex = _menuIndex;
                    IsEnabled = false;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\700_Scenario",
                                                            delayMsPerFrame, false);
                }
            }
			/// <summary>
			/// Works like the Obnenex transition, but reads Mode_Scenario from the sync data key
			/// and maps it to the Scenario option screens.
			/// </summary>
			public class MenuItem_Scenario_Transition : MenuItem
			{
                public MenuItem_Scenario_Transition()
				{
                    isGoToSpecialMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
					try
					{
						// Case-insensitive substring tests run in the order None, Extreme,
						// Balanced, Silent, Customize. "silent" maps to 7,4 and Customize maps to
						// 7,6, so second part 5 is not used by any Scenario item here.
						string strTemp = Common_API.GetRegKey_String(DataCenter.Path_Reg_SyncData, "Mode_Scenario");
						if (strTemp.IndexOf("None", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(7, 1, 0, 0);
						}
						else if (strTemp.IndexOf("Extreme", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(7, 2, 0, 0);
						}
						else if (strTemp.IndexOf("Balanced", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(7, 3, 0, 0);
						}
						else if (strTemp.IndexOf("Silent", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(7, 4, 0, 0);
						}
						else if (strTemp.IndexOf("Customize", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							SpecialMenuIndex = new MenuItem_Index(7, 6, 0, 0);
						}
						else
						{
							// Unrecognised values fall back to the None screen, 7,1,0,0.
							SpecialMenuIndex = new MenuItem_Index(7, 1, 0, 0);
						}
						Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Origin + "\\Transition",
															   delayMsPerFrame, false);
                        RecordActionData("MainMenu_Scenario");
                    }
					catch (Exception Ex)
					{
						// As in the Obnenex transition, an exception skips the animation and the
						// record, and a failed read or test leaves SpecialMenuIndex as it was.
						Class_API.Class_Log.Print("MenuItem_Scenario_Transition " + MethodBase.GetCurrentMethod().Name + " Error : " + Ex.ToString());
					}
                }
            }

            /// <summary>
            /// None option screen at 7,1,0,0, which is also the fallback target of the Transition
            /// item.
            /// </summary>
            public class MenuItem_Scenario_None : MenuItem
            {
                public MenuItem_Scenario_None()
                {
                    menuIndex = new MenuItem_Index(7, 1, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\710_None",
                                                            delayMsPerFrame, false);
                }
            }

            /// <summary>
            /// Cancels the user scenario by sending a command, plays the 711 sequence and returns
            /// to the previous menu.
            /// </summary>
            public class MenuItem_Scenario_None_Apply : MenuItem
            {
                public MenuItem_Scenario_None_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(7, 1, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // The send runs on a thread-pool task that nothing waits for, so the animation
                    // and record below run alongside it and never learn whether it worked. Errors
                    // are caught inside the task because nothing else observes it.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID_UserScenario, DataCenter.CMD_UserScenario_SetCancelMode);
                            // Logged only when SendData returns without throwing.
                            Class_API.Class_Log.Print("Set Scenario : None");
                        }
                        catch (Exception Ex)
                        {
                            Class_API.Class_Log.Print("UserScenario_SetCancelMode Error : " + Ex.ToString());
                        }
                    });

                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\711_None_Apply",
                                                            delayMsPerFrame, false);
                    // Recorded right after the animation, even if the background send has not
                    // finished or has failed.
                    RecordActionData("Scenario_None");
                }
            }

            /// <summary>
            /// Extreme option screen at 7,2,0,0.
            /// </summary>
            public class MenuItem_Scenario_Extreme : MenuItem
            {
                public MenuItem_Scenario_Extreme()
                {
                    menuIndex = new MenuItem_Index(7, 2, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\720_Extreme",
                                                            delayMsPerFrame, false);
                }
            }

            /// <summary>
            /// Same fire-and-forget pattern as the None apply item, with the Extreme command, index
            /// 7,2,1,0 and the 721 sequence.
            /// </summary>
            public class MenuItem_Scenario_Extreme_Apply : MenuItem
            {
                public MenuItem_Scenario_Extreme_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(7, 2, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID_UserScenario, DataCenter.CMD_UserScenario_SetExtremeMode);
                            Class_API.Class_Log.Print("Set Scenario : Extreme");
                        }
                        catch (Exception Ex)
                        {
                            Class_API.Class_Log.Print("UserScenario_SetExtremeMode Error : " + Ex.ToString());
                        }
                    });
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\721_Extreme_Apply",
                                                                delayMsPerFrame, false);
                    RecordActionData("Scenario_Extreme");
                }
            }

            /// <summary>
            /// Balanced option screen at 7,3,0,0.
            /// </summary>
            public class MenuItem_Scenario_Balanced : MenuItem
            {
                public MenuItem_Scenario_Balanced()
                {
                    menuIndex = new MenuItem_Index(7, 3, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\730_Balanced",
                                                            delayMsPerFrame, false);
                }
            }

            /// <summary>
            /// Same pattern with the Balanced command, index 7,3,1,0 and the 731 sequence.
            /// </summary>
            public class MenuItem_Scenario_Balanced_Apply : MenuItem
            {
                public MenuItem_Scenario_Balanced_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(7, 3, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID_UserScenario, DataCenter.CMD_UserScenario_SetBalancedMode);
                            Class_API.Class_Log.Print("Set Scenario : Balanced");
                        }
                        catch (Exception Ex)
                        {
                            Class_API.Class_Log.Print("UserScenario_SetBalancedMode Error : " + Ex.ToString());
                        }
                    });
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\731_Balanced_Apply",
                                                                delayMsPerFrame, false);
                    RecordActionData("Scenario_Balanced");
                }
            }

            /// <summary>
            /// Silent option screen at 7,4,0,0.
            /// </summary>
            public class MenuItem_Scenario_Silent : MenuItem
            {
                public MenuItem_Scenario_Silent()
                {
                    menuIndex = new MenuItem_Index(7, 4, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\740_Silent",
                                                            delayMsPerFrame, false);
                }
            }

            /// <summary>
            /// Same pattern with DataCenter.CMD_UserScenario_SetSlientMode, index 7,4,1,0 and the
            /// 741 sequence.
            /// </summary>
            public class MenuItem_Scenario_Silent_Apply : MenuItem
            {
                public MenuItem_Scenario_Silent_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(7, 4, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID_UserScenario, DataCenter.CMD_UserScenario_SetSlientMode);
                            Class_API.Class_Log.Print("Set Scenario : Silent");
                        }
                        catch (Exception Ex)
                        {
                            Class_API.Class_Log.Print("UserScenario_SetSlientMode Error : " + Ex.ToString());
                        }
                    });
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\741_Silent_Apply",
                                                                delayMsPerFrame, false);
                    RecordActionData("Scenario_Silent");
                }
            }

            //custom
            public class MenuItem_Scenario_Customize : MenuItem
            {
                /// <summary>
                /// Customize option screen; its index jumps to second part 6, matching what the
                /// Transition item sets for a Customize value.
                /// </summary>
                public MenuItem_Scenario_Customize()
                {
                    menuIndex = new MenuItem_Index(7, 6, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\760_Customize",
                                                            delayMsPerFrame, false);
                }
            }

            /// <summary>
            /// Applies the user-defined scenario with CMD_UserScenario_SetUserMode on a background
            /// task, plays the 761 sequence and returns to the previous menu.
            /// </summary>
            public class MenuItem_Scenario_Customize_Apply : MenuItem
            {
                public MenuItem_Scenario_Customize_Apply()
                {
                    isGoToPreviousMenu = true;
                    menuIndex = new MenuItem_Index(7, 6, 1, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID_UserScenario, DataCenter.CMD_UserScenario_SetUserMode);
                            Class_API.Class_Log.Print("Set Scenario : Customize");
                        }
                        catch (Exception Ex)
                        {
                            Class_API.Class_Log.Print("UserScenario_SetUserMode Error : " + Ex.ToString());
                        }
                    });
                    Class_KC013_Control.PlayAnimateByImages(ImageFloderPath_Scenario + "\\761_Customize_Apply",
                                                            delayMsPerFrame, false);
                    RecordActionData("Scenario_Customize");
                }
            }
            #endregion

            public partial class MenuItem_Origin : MenuItem
            {
                /// <summary>
                /// Root item at index 0,0,0,0; like the Continue item, its constructor clears
                /// isBackToScreenSaver.
                /// </summary>
                public MenuItem_Origin()
                {
                    isBackToScreenSaver = false;
                    menuIndex = new MenuItem_Index(0, 0, 0, 0);
                }
            }
            
        }
        #endregion
    }
    #endregion
}
