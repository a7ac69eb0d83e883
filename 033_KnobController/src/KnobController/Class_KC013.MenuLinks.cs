/*
 * Wires the knob controller's menu graph and exchanges lighting settings with the registry. Each
 * MenuInit_ method sets the NextMenu, previousMenu, RightMenu and LeftMenu links on menu items
 * that already exist, so turning or pressing the knob moves from item to item. Each page group is
 * entered through a transition item, and its Apply items lead back to the group's root.
 * MenuInit_MysticLight builds its pages from the entries in MenuItem_AllMenus at call time, so
 * that dictionary and the AnimatePaths arrays must be filled before it runs. The static helpers
 * write a chosen LED style to one registry key with an Apply toggle, and read the current style
 * from another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using Class_API;
using System.Windows;
using CS_CommonAPI;
using System.Net.NetworkInformation;
using System.Device.Location;
using System.Threading;
using System.Net.Http;
using System.Media;
using Microsoft.Win32;

namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {
            /// <summary>
            /// Links the volume pages: root, transition, a centre item, and plus and minus items
            /// that all return to the volume root on press or back.
            /// </summary>
            void MenuInit_Volume()
            {
                Menu_Volume.NextMenu = Menu_Volume_Transition;
                Menu_Volume.previousMenu = Menu_Origin;
                Menu_Volume_Transition.NextMenu = Menu_Volume_Center;
                Menu_Volume_Center.NextMenu = Menu_Volume;
                Menu_Volume_Center.previousMenu = Menu_Volume;
                // From the centre, turning right selects plus and turning left selects minus.
                Menu_Volume_Center.RightMenu = Menu_Volume_Plus;
                Menu_Volume_Center.LeftMenu = Menu_Volume_Minus;

                /// 1. Change volume
                Menu_Volume_Plus.NextMenu = Menu_Volume;
                Menu_Volume_Plus.previousMenu = Menu_Volume;
                // Plus and minus point right to plus and left to minus, so turning the same way
                // again stays on the same item and each further turn repeats the step.
                Menu_Volume_Plus.RightMenu = Menu_Volume_Plus;
                Menu_Volume_Plus.LeftMenu = Menu_Volume_Minus;
                Menu_Volume_Minus.NextMenu = Menu_Volume;
                Menu_Volume_Minus.previousMenu = Menu_Volume;
                Menu_Volume_Minus.RightMenu = Menu_Volume_Plus;
                Menu_Volume_Minus.LeftMenu = Menu_Volume_Minus;

                /// 2. MPC-Volume_Plus or MPC-Volume_Minus 
                Menu_Volume_Plus_Origin_Transition.NextMenu = Menu_Volume_Plus_Origin;
                // These transition items go back to Menu_Origin rather than to the volume root, so
                // this pair sits outside the centre-driven volume loop.
                Menu_Volume_Plus_Origin_Transition.previousMenu = Menu_Origin;

                Menu_Volume_Minus_Origin_Transition.NextMenu = Menu_Volume_Minus_Origin;
                Menu_Volume_Minus_Origin_Transition.previousMenu = Menu_Origin;

                // No NextMenu is set on these two items here; only back and the left and right
                // turns are linked.
                Menu_Volume_Plus_Origin.previousMenu = Menu_Origin;
                Menu_Volume_Plus_Origin.RightMenu = Menu_Volume_Plus_Origin;
                Menu_Volume_Plus_Origin.LeftMenu = Menu_Volume_Minus_Origin;
                Menu_Volume_Minus_Origin.previousMenu = Menu_Origin;
                Menu_Volume_Minus_Origin.RightMenu = Menu_Volume_Plus_Origin;
                Menu_Volume_Minus_Origin.LeftMenu = Menu_Volume_Minus_Origin;

            }

            /// <summary>
            /// Links the macro-key pages: a transition item, five key items in a ring, and one
            /// Apply item per key.
            /// </summary>
            void MenuInit_MacroKey()
            {
                Menu_MacroKey.NextMenu = Menu_MacroKey_Transition;
                Menu_MacroKey.previousMenu = Menu_Origin;
                // Every direction from the transition leads to Key1, so the ring is always entered
                // at the first key.
                Menu_MacroKey_Transition.NextMenu = Menu_MacroKey_Key1;
                Menu_MacroKey_Transition.previousMenu = Menu_MacroKey_Key1;
                Menu_MacroKey_Transition.RightMenu = Menu_MacroKey_Key1;
                Menu_MacroKey_Transition.LeftMenu = Menu_MacroKey_Key1;

                /// 1. To Apply Menu
                Menu_MacroKey_Key1.NextMenu = Menu_MacroKey_Key1_Apply;
                Menu_MacroKey_Key1.previousMenu = Menu_MacroKey;
                // Right goes to the next key and left to the previous one, and pressing opens that
                // key's Apply item.
                Menu_MacroKey_Key1.RightMenu = Menu_MacroKey_Key2;
                Menu_MacroKey_Key1.LeftMenu = Menu_MacroKey_Key5;

                Menu_MacroKey_Key2.NextMenu = Menu_MacroKey_Key2_Apply;
                Menu_MacroKey_Key2.previousMenu = Menu_MacroKey;
                Menu_MacroKey_Key2.RightMenu = Menu_MacroKey_Key3;
                Menu_MacroKey_Key2.LeftMenu = Menu_MacroKey_Key1;

                Menu_MacroKey_Key3.NextMenu = Menu_MacroKey_Key3_Apply;
                Menu_MacroKey_Key3.previousMenu = Menu_MacroKey;
                Menu_MacroKey_Key3.RightMenu = Menu_MacroKey_Key4;
                Menu_MacroKey_Key3.LeftMenu = Menu_MacroKey_Key2;

                Menu_MacroKey_Key4.NextMenu = Menu_MacroKey_Key4_Apply;
                Menu_MacroKey_Key4.previousMenu = Menu_MacroKey;
                Menu_MacroKey_Key4.RightMenu = Menu_MacroKey_Key5;
                Menu_MacroKey_Key4.LeftMenu = Menu_MacroKey_Key3;

                Menu_MacroKey_Key5.NextMenu = Menu_MacroKey_Key5_Apply;
                Menu_MacroKey_Key5.previousMenu = Menu_MacroKey;
                // Key5 wraps right to Key1, and Key1 wraps left to Key5, which closes the ring of
                // five.
                Menu_MacroKey_Key5.RightMenu = Menu_MacroKey_Key1;
                Menu_MacroKey_Key5.LeftMenu = Menu_MacroKey_Key4;

                /// 2. To previos key
                Menu_MacroKey_Key1_Apply.NextMenu = Menu_MacroKey;
                // After an Apply item, any input goes back to the macro-key root instead of to the
                // key that was chosen.
                Menu_MacroKey_Key1_Apply.previousMenu = Menu_MacroKey;
                Menu_MacroKey_Key1_Apply.RightMenu = Menu_MacroKey;
                Menu_MacroKey_Key1_Apply.LeftMenu = Menu_MacroKey;

                Menu_MacroKey_Key2_Apply.NextMenu = Menu_MacroKey;
                Menu_MacroKey_Key2_Apply.previousMenu = Menu_MacroKey;
                Menu_MacroKey_Key2_Apply.RightMenu = Menu_MacroKey;
                Menu_MacroKey_Key2_Apply.LeftMenu = Menu_MacroKey;

                Menu_MacroKey_Key3_Apply.NextMenu = Menu_MacroKey;
                Menu_MacroKey_Key3_Apply.previousMenu = Menu_MacroKey;
                Menu_MacroKey_Key3_Apply.RightMenu = Menu_MacroKey;
                Menu_MacroKey_Key3_Apply.LeftMenu = Menu_MacroKey;

                Menu_MacroKey_Key4_Apply.NextMenu = Menu_MacroKey;
                Menu_MacroKey_Key4_Apply.previousMenu = Menu_MacroKey;
                Menu_MacroKey_Key4_Apply.RightMenu = Menu_MacroKey;
                Menu_MacroKey_Key4_Apply.LeftMenu = Menu_MacroKey;

                Menu_MacroKey_Key5_Apply.NextMenu = Menu_MacroKey;
                Menu_MacroKey_Key5_Apply.previousMenu = Menu_MacroKey;
                Menu_MacroKey_Key5_Apply.RightMenu = Menu_MacroKey;
                Menu_MacroKey_Key5_Apply.LeftMenu = Menu_MacroKey;
            }

            /// <summary>
            /// Asks the local service for the current graphics-engine data and, when the reply has
            /// more than one byte, decodes it as UTF-8 JSON into a list of engine records.
            /// </summary>
            public static bool CheckVGASupport()
            {
                bool IsSupportVGA = false;
                // The request goes through C_Client on port argument 9999 with the V2
                // get-current-data command, and the raw reply bytes come back.
                byte[] resData = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                // A reply of zero or one byte is not decoded.
                if (resData.Length > 1)
                {
                    string json_Result = System.Text.Encoding.UTF8.GetString(resData);
                    List<Struct_VGA_EngineV2> JsonDeSerializer = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(json_Result);

                }



                return IsSupportVGA;
            }

            /// <summary>
            /// Links the hardware-monitor pages: a transition and an Apply item that lead into each
            /// other, then a ring of seven monitor pages.
            /// </summary>
            void MenuInit_HWMonitor()
            {
                Menu_HWMonitor.NextMenu = Menu_HWMonitor_Transition;
                Menu_HWMonitor.previousMenu = Menu_Origin;
                // Every direction from the transition goes to Apply, and every direction from
                // Apply returns to the monitor root.
                Menu_HWMonitor_Transition.NextMenu = Menu_HWMonitor_Apply;
                Menu_HWMonitor_Transition.previousMenu = Menu_HWMonitor_Apply;
                Menu_HWMonitor_Transition.RightMenu = Menu_HWMonitor_Apply;
                Menu_HWMonitor_Transition.LeftMenu = Menu_HWMonitor_Apply;
                Menu_HWMonitor_Apply.NextMenu = Menu_HWMonitor;
                Menu_HWMonitor_Apply.previousMenu = Menu_HWMonitor;
                Menu_HWMonitor_Apply.RightMenu = Menu_HWMonitor;
                Menu_HWMonitor_Apply.LeftMenu = Menu_HWMonitor;
                // Turning right steps CPU frequency, CPU temperature, memory frequency, GPU clock,
                // GPU usage, weather and animate, then wraps to CPU frequency; turning left goes
                // the other way, and press or back returns to the root.
                Menu_HWMonitor_CPUFrequency.NextMenu = Menu_HWMonitor;
                Menu_HWMonitor_CPUFrequency.previousMenu = Menu_HWMonitor;
                Menu_HWMonitor_CPUFrequency.RightMenu = Menu_HWMonitor_CPUTemperature;
                Menu_HWMonitor_CPUFrequency.LeftMenu = Menu_HWMonitor_Animate;
                Menu_HWMonitor_CPUTemperature.NextMenu = Menu_HWMonitor;
                Menu_HWMonitor_CPUTemperature.previousMenu = Menu_HWMonitor;
                Menu_HWMonitor_CPUTemperature.RightMenu = Menu_HWMonitor_MEMFrequency;
                Menu_HWMonitor_CPUTemperature.LeftMenu = Menu_HWMonitor_CPUFrequency;
                Menu_HWMonitor_MEMFrequency.NextMenu = Menu_HWMonitor;
                Menu_HWMonitor_MEMFrequency.previousMenu = Menu_HWMonitor;
                Menu_HWMonitor_MEMFrequency.RightMenu = Menu_HWMonitor_GPUClock;
                Menu_HWMonitor_MEMFrequency.LeftMenu = Menu_HWMonitor_CPUTemperature;

                Menu_HWMonitor_GPUClock.NextMenu = Menu_HWMonitor;
                Menu_HWMonitor_GPUClock.previousMenu = Menu_HWMonitor;
                Menu_HWMonitor_GPUClock.RightMenu = Menu_HWMonitor_GPUUsage;
                Menu_HWMonitor_GPUClock.LeftMenu = Menu_HWMonitor_MEMFrequency;
                Menu_HWMonitor_GPUUsage.NextMenu = Menu_HWMonitor;
                Menu_HWMonitor_GPUUsage.previousMenu = Menu_HWMonitor;
                Menu_HWMonitor_GPUUsage.RightMenu = Menu_HWMonitor_Weather;
                Menu_HWMonitor_GPUUsage.LeftMenu = Menu_HWMonitor_GPUClock;
                Menu_HWMonitor_Weather.NextMenu = Menu_HWMonitor;
                Menu_HWMonitor_Weather.previousMenu = Menu_HWMonitor;
                Menu_HWMonitor_Weather.RightMenu = Menu_HWMonitor_Animate;
                Menu_HWMonitor_Weather.LeftMenu = Menu_HWMonitor_GPUUsage;
                Menu_HWMonitor_Animate.NextMenu = Menu_HWMonitor;
                Menu_HWMonitor_Animate.previousMenu = Menu_HWMonitor;
                Menu_HWMonitor_Animate.RightMenu = Menu_HWMonitor_CPUFrequency;
                Menu_HWMonitor_Animate.LeftMenu = Menu_HWMonitor_Weather;

                // These five pages get no links in this method; only their isBackToScreenSaver
                // flag is cleared.
                Menu_HWMonitor_GPUTemperature.isBackToScreenSaver = false;
                Menu_HWMonitor_CPUUsage.isBackToScreenSaver = false;
                Menu_HWMonitor_CPUFan.isBackToScreenSaver = false;
                Menu_HWMonitor_PUMPFan.isBackToScreenSaver = false;
                Menu_HWMonitor_Clock.isBackToScreenSaver = false;
            }

            /// <summary>
            /// Builds the lighting pages from the enabled items in MenuItem_AllMenus: one ring for
            /// all-sync styles (Level1 91) and one for device styles (Level1 81), each item with
            /// its own new Apply item.
            /// </summary>
            void MenuInit_MysticLight()
            {
                Menu_MysticLight.NextMenu = Menu_MysticLight_Transition;
                Menu_MysticLight.previousMenu = Menu_Origin;

                // The lists keep the order of Level2, so the ring order follows the style numbers
                // and skips missing or disabled ones.
                List<MenuItem> MenuItemList_Apply = new List<MenuItem>();
                List<MenuItem> MenuItemList_Apply_Sync = new List<MenuItem>();

                // Sync styles are numbered from 1 to MaxStyleNumber_Sync inclusive.
                for (int i = 1; i <= MaxStyleNumber_Sync; i++)
                {
                    // The lookup key is the JSON text of a menu index, so its spacing and field
                    // order must match the keys stored in MenuItem_AllMenus exactly; for example,
                    // i = 3 gives Level1 91, Level2 3, Level3 0 and Level4 0.
                    var sync_key = "{\"Level1\":91,\"Level2\":" + i.ToString() + ",\"Level3\":0,\"Level4\":0}";
                    try
                    {
                        // An item is only added when it is present and enabled; any exception
                        // during the lookup is ignored and that style is skipped.
                        if (MenuItem_AllMenus.ContainsKey(sync_key) && MenuItem_AllMenus[sync_key].IsEnabled)
                        {
                            MenuItemList_Apply_Sync.Add(MenuItem_AllMenus[sync_key]);
                        }
                    }
                    catch { }
                }

                for (int i = 1; i <= MaxStyleNumber; i++)
                {
                    var key = "{\"Level1\":81,\"Level2\":" + i.ToString() + ",\"Level3\":0,\"Level4\":0}";
                    try
                    {
                        if (MenuItem_AllMenus.ContainsKey(key) && MenuItem_AllMenus[key].IsEnabled)
                        {
                            MenuItemList_Apply.Add(MenuItem_AllMenus[key]);
                        }
                    }
                    catch { }
                }

                // Closes the sync list into a ring: with 3 items, i = 0 gets left 2 and right 1,
                // and i = 2 gets left 1 and right 0; with one item, left and right both point to
                // itself.
                for (int i = 0; i < MenuItemList_Apply_Sync.Count; i++)
                {
                    var leftIndex = i - 1 < 0 ? MenuItemList_Apply_Sync.Count - 1 : i - 1;
                    var rightIndex = i + 1 >= MenuItemList_Apply_Sync.Count ? 0 : i + 1;

                    MenuItemList_Apply_Sync[i].LeftMenu = MenuItemList_Apply_Sync[leftIndex];
                    MenuItemList_Apply_Sync[i].RightMenu = MenuItemList_Apply_Sync[rightIndex];
                    MenuItemList_Apply_Sync[i].previousMenu = Menu_MysticLight;

                    // The Apply item copies the style's Level2 with Level3 set to 1, and takes the
                    // animation at index Level2 - 1 because style numbers start at 1;
                    // AnimatePaths_Sync_Apply must therefore hold at least as many entries as the
                    // highest enabled Level2.
                    MenuItem_MysticLight_LedStyle_Apply nextMenu = new MenuItem_MysticLight_LedStyle_Apply(new MenuItem_Index(91, MenuItemList_Apply_Sync[i].menuIndex.Level2, 1, 0), AnimatePaths_Sync_Apply[MenuItemList_Apply_Sync[i].menuIndex.Level2 - 1]);
                    nextMenu.NextMenu = Menu_MysticLight;
                    nextMenu.previousMenu = Menu_MysticLight;
                    nextMenu.RightMenu = Menu_MysticLight;
                    nextMenu.LeftMenu = Menu_MysticLight;

                    // A new Apply item is created on each call, so calling this method again
                    // replaces the earlier Apply items rather than reusing them.
                    MenuItemList_Apply_Sync[i].NextMenu = nextMenu;
                }

                for (int i = 0; i < MenuItemList_Apply.Count; i++)
                {
                    var leftIndex = i - 1 < 0 ? MenuItemList_Apply.Count - 1 : i - 1;
                    var rightIndex = i + 1 >= MenuItemList_Apply.Count ? 0 : i + 1;

                    MenuItemList_Apply[i].LeftMenu = MenuItemList_Apply[leftIndex];
                    MenuItemList_Apply[i].RightMenu = MenuItemList_Apply[rightIndex];
                    MenuItemList_Apply[i].previousMenu = Menu_MysticLight;
                    MenuItem_MysticLight_LedStyle_Apply nextMenu = new MenuItem_MysticLight_LedStyle_Apply(new MenuItem_Index(81, MenuItemList_Apply[i].menuIndex.Level2, 1, 0), AnimatePaths_Apply[MenuItemList_Apply[i].menuIndex.Level2 - 1]);
                    nextMenu.NextMenu = Menu_MysticLight;
                    nextMenu.previousMenu = Menu_MysticLight;
                    nextMenu.RightMenu = Menu_MysticLight;
                    nextMenu.LeftMenu = Menu_MysticLight;

                    MenuItemList_Apply[i].NextMenu = nextMenu;
                }

                // All directions first default to the lighting root, so an empty list still leaves
                // the transition with a valid target.
                Menu_MysticLight_Transition.NextMenu = Menu_MysticLight;
                Menu_MysticLight_Transition.previousMenu = Menu_MysticLight;
                Menu_MysticLight_Transition.RightMenu = Menu_MysticLight;
                Menu_MysticLight_Transition.LeftMenu = Menu_MysticLight;

                // When the lists are not empty, turning right from the transition enters the
                // device-style ring at its first item and turning left enters the all-sync ring.
                if (MenuItemList_Apply.Count > 0)
                    Menu_MysticLight_Transition.RightMenu = MenuItemList_Apply[0];
                if (MenuItemList_Apply_Sync.Count > 0)
                    Menu_MysticLight_Transition.LeftMenu = MenuItemList_Apply_Sync[0];
            }

            /// <summary>
            /// Publishes a style choice through the sync registry key: the mode, the style number
            /// for that mode, a style string, and then an Apply toggle.
            /// </summary>
            static void SendDataToMysticLight(bool IsAllSync, int LedStyle)
            {
                var StyleString = "";
                // The mode is stored as 1 for all-sync and 2 otherwise, not as 0 and 1.
                var _IsAllSync = IsAllSync ? 1 : 2;
                Common_API.SetRegKey(DataCenter.Path_Reg_MysticLightSync, "IsAllSync", _IsAllSync, RegistryValueKind.DWord);
                if (IsAllSync)
                {
                    Common_API.SetRegKey(DataCenter.Path_Reg_MysticLightSync, "LedStyle_AllSync", LedStyle, RegistryValueKind.DWord);
                    // The style string is the tail of the chosen animation path, starting
                    // MaxStyleNumber_Sync characters after where "MysticLight" occurs, with
                    // "_AllSync" added in all-sync mode; LedStyle is used directly as a zero-based
                    // index into the path array.
                    StyleString = AnimatePaths_Sync[LedStyle].Substring(AnimatePaths_Sync[LedStyle].IndexOf("MysticLight") + MaxStyleNumber_Sync) + "_AllSync";
                }
                else
                {
                    Common_API.SetRegKey(DataCenter.Path_Reg_MysticLightSync, "LedStyle_Ti5", LedStyle, RegistryValueKind.DWord);
                    StyleString = AnimatePaths[LedStyle].Substring(AnimatePaths[LedStyle].IndexOf("MysticLight") + MaxStyleNumber_Sync);
                }
                Common_API.SetRegKey(DataCenter.Path_Reg_MysticLightSync, "StyleString", StyleString, RegistryValueKind.String);
                // Apply is written as 2, then as 1 after a 10 ms pause, so each call leaves it at
                // 1 after a brief change.
                Common_API.SetRegKey(DataCenter.Path_Reg_MysticLightSync, "Apply", 2, RegistryValueKind.DWord);
                Thread.Sleep(10);
                Common_API.SetRegKey(DataCenter.Path_Reg_MysticLightSync, "Apply", 1, RegistryValueKind.DWord);
                Class_Log.Print("SendDataToMysticLight Apply, Style : " + StyleString);
            }

            /// <summary>
            /// Reads the current mode and style from the LED registry key; LedStyle stays 0 when no
            /// value is found.
            /// </summary>
            static void GetDataFromMysticLight(out bool IsAllSync, out int LedStyle)
            {
                // All-sync mode is detected by a fixed device name appearing anywhere in the
                // AllSyncChan string.
                IsAllSync = Common_API.GetRegKey_String(DataCenter.Path_Reg_MysticLight_LED, "AllSyncChan").IndexOf("Aegis Ti5") >= 0;
                LedStyle = 0;
                if (IsAllSync)
                {
                    try
                    {
                        // A missing CurrentAllSyncStyleIndex value, or one that does not parse as
                        // an integer, gives style 0.
                        if (CRegistry.IsKeyNameExist(DataCenter.Path_Reg_MysticLight_LED, "CurrentAllSyncStyleIndex"))
                        {
                            LedStyle = Convert.ToInt32(Common_API.GetRegKey_String(DataCenter.Path_Reg_MysticLight_LED, "CurrentAllSyncStyleIndex"));
                        }
                        else
                        {
                            LedStyle = 0;
                        }
                    }
                    catch (Exception)
                    {
                        LedStyle = 0;
                    }
                }
                else
                {
                    var AllLedSetting = Common_API.GetRegKey_String(DataCenter.Path_Reg_MysticLight_LED, "SettingData");
                    // SettingData holds '|'-separated records; only the first record that contains
                    // the fixed device name pair is used.
                    foreach (var Item in AllLedSetting.Split('|'))
                    {
                        if (Item.Contains("Aegis Ti5,MEG Aegis Ti5"))
                        {
                            // The style is the fifth comma-separated field, index 4, of that
                            // record; for example, a record whose fields are A, B, C, D and 6
                            // gives style 6.
                            LedStyle = Convert.ToInt32(Item.Split(',')[4]);
                            break;
                        }
                    }
                }
            }
        }


    }
}
