/*
 * Rebuilds the on-screen-display control branch of the knob menu tree. It first unregisters the
 * entries of the previous build from MenuItem_AllMenus and clears the five shared lists. When a
 * monitor is connected, it then creates one monitor entry per element of List_MonitorItem, with
 * its modes, transitions, choices and apply entries. The lists are parallel: for monitor i and
 * mode j, Modes_Transition[i][j], ModeItems[i][j] and ModeItems_Apply[i][j] all belong to that
 * mode. After registering the new entries, it wires NextMenu, previousMenu, LeftMenu and
 * RightMenu. Navigation runs OSD control → transition → monitor (skipped for a single monitor) →
 * mode → transition → choice ↔ apply entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Threading;
using System.IO.Ports;

using System.Windows.Controls;

using System.Windows.Media.Animation;


namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {
            /// <summary>
            /// Tears down the previous build before building again, so the lists end up holding
            /// entries only for the monitors present in List_MonitorItem at this call. The root
            /// links at the end are set even when nothing is built.
            /// </summary>
            private void MenuInit_OSDControl()
            {
                // Keys are found by walking the lists before they are cleared, in the same shape
                // the registration block below uses. If the last build made no monitor entries,
                // that block registered nothing, so there is nothing to remove.
                if (Menus_Level2_OSDControl_Monitor.Count > 0)
                {
                    // Each key is the StringIndex of the entry's MenuItem_Index, the same key used
                    // when it was added.
                    foreach (MenuItem_OSDControl_Monitor item in Menus_Level2_OSDControl_Monitor)
                    {
                        MenuItem_AllMenus.Remove(item.menuIndex.StringIndex);
                    }

                    // The foreach element type casts each entry; these lists hold only the types
                    // created below, so each cast matches.
                    foreach (List<MenuItem> items in List_Menus_Level3_OSDControl_Modes)
                    {
                        foreach (MenuItem_OSDControl_Mode item in items)
                        {
                            MenuItem_AllMenus.Remove(item.menuIndex.StringIndex);
                        }
                    }

                    // Level 4 is nested two deep: one list per monitor, and inside it one list per
                    // mode.
                    foreach (List<List<MenuItem>> items in List_Menus_Level4_OSDControl_ModeItems)
                    {
                        foreach (List<MenuItem> items2 in items)
                        {
                            foreach (MenuItem_OSDControl_ModeItem item in items2)
                            {
                                MenuItem_AllMenus.Remove(item.menuIndex.StringIndex);
                            }
                        }
                    }

                    // Apply entries live in their own parallel structure and are removed the same
                    // way as the choices.
                    foreach (List<List<MenuItem>> items in List_Menus_Level4_OSDControl_ModeItems_Apply)
                    {
                        foreach (List<MenuItem> items2 in items)
                        {
                            foreach (MenuItem_OSDControl_ModeItem_Apply item in items2)
                            {
                                MenuItem_AllMenus.Remove(item.menuIndex.StringIndex);
                            }
                        }
                    }
                }

                Menus_Level2_OSDControl_Monitor.Clear();
                List_Menus_Level3_OSDControl_Modes.Clear();
                // Transition entries are cleared too, but they are never added to
                // MenuItem_AllMenus, so they had no keys to remove above.
                List_Menus_Level3_OSDControl_Modes_Transition.Clear();
                List_Menus_Level4_OSDControl_ModeItems.Clear();
                List_Menus_Level4_OSDControl_ModeItems_Apply.Clear();

                // With no monitor connected, every list stays empty and only the root links after
                // this block are set, leading the transition back to Menu_Origin.
                if (CheckisMonitorConnected())
                {
                    // i is 1-based because it goes into MenuItem_Index and the monitor image name,
                    // while List_MonitorItem is read at i - 1. For example, the second monitor
                    // gets Level2 = 2 and the image \Monitor_BF2.jpg.
                    for (int i = 1; i <= List_MonitorItem.Count; i++)
                    {
                        // Each mode added below also appends exactly one list to items_2 and one
                        // to items_Apply. This keeps position j of items aligned with position j
                        // of both, which the link loops at the end rely on.
                        List<MenuItem> items = new List<MenuItem>();
                        List<MenuItem> items_Transition = new List<MenuItem>();
                        List<List<MenuItem>> items_2 = new List<List<MenuItem>>();
                        List<List<MenuItem>> items_Apply = new List<List<MenuItem>>();

                        //  Monitor
                        Menus_Level2_OSDControl_Monitor.Add(new MenuItem_OSDControl_Monitor(new MenuItem_Index(11, i, 0, 0), "\\Monitor_BF" + i + ".jpg"));

                        //  Monitor Brightness
                        items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 1, 0), "\\11_1_1_0_Brightness"));
                        // Transition indices put 0 in the monitor slot and shift the monitor
                        // number and mode number one slot down, giving (11, 0, i, mode) instead of
                        // the mode's own (11, i, mode, 0).
                        items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 1)));

                        List<MenuItem> items_3_1 = new List<MenuItem>();
                        List<MenuItem> items_3_2 = new List<MenuItem>();
                        // Brightness always exists and always comes first, so
                        // List_Menus_Level3_OSDControl_Modes[i][0] is always present for every
                        // monitor.
                        items_3_1.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 1, 1), "\\11_1_1_1_Brightness_Center"));
                        // Brightness has one choice and two apply entries, minus then plus. The
                        // link switch below depends on this order, using position 0 as the left
                        // target and position 1 as the right target.
                        items_3_2.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 1, 11), "\\11_1_1_11_Brightness_Minus"));
                        items_3_2.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 1, MaxStyleNumber_Sync), "\\11_1_1_12_Brightness_Plus"));
                        items_2.Add(items_3_1);
                        items_Apply.Add(items_3_2);

                        //  GameMode
                        if (List_MonitorItem[i - 1].OSDModeType == ((int)EnumOSDMode.Gaming))
                        {
                            // The game mode entry is added only when OSDModeType equals Gaming.
                            // Without it, every later mode of that monitor sits one position
                            // earlier in the lists.
                            items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 2, 0), "\\11_1_2_0_GameMode"));
                            items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 2)));

                            List<MenuItem> items_3_3 = new List<MenuItem>();
                            List<MenuItem> items_3_4 = new List<MenuItem>();
                            // Enum.Parse on the decimal string of k yields the EnumOSDModeStyle
                            // whose underlying value is k, so styles 1 to 6 are tested. Only
                            // styles listed in the monitor's ModeStyle become choices.
                            for (int k = 1; k <= 6; k++)
                            {
                                if (List_MonitorItem[i - 1].ModeStyle.Contains((EnumOSDModeStyle)Enum.Parse(typeof(EnumOSDModeStyle), (k).ToString())))
                                {
                                    // Paths and item numbers follow k, not the position in the
                                    // list. For example, if only style 4 is supported, the single
                                    // choice is item 4 with path entry 3, and its apply entry is
                                    // 41.
                                    items_3_3.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 2, k), AnimatePaths_OSDControl_GameMode_ModeItem[k - 1]));
                                    items_3_4.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 2, k * 10 + 1), AnimatePaths_OSDControl_GameMode_ModeItem_Apply[k - 1]));
                                }
                            }
                            items_2.Add(items_3_3);
                            items_Apply.Add(items_3_4);
                        }

                        //  ProMode
                        items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 3, 0), "\\11_1_3_0_ProMode"));
                        items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 3)));

                        List<MenuItem> items_3_5 = new List<MenuItem>();
                        List<MenuItem> items_3_6 = new List<MenuItem>();
                        // Pro styles are tested with underlying values 17 to 26 (k + 16), while
                        // paths still use k - 1. For example, k = 1 tests value 17 and reads path
                        // entry 0.
                        for (int k = 1; k <= 10; k++)
                        {
                            if (List_MonitorItem[i - 1].ModeStyle.Contains((EnumOSDModeStyle)Enum.Parse(typeof(EnumOSDModeStyle), (k + 16).ToString())))
                            {
                                items_3_5.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 3, k), AnimatePaths_OSDControl_ProMode_ModeItem[k - 1]));
                                items_3_6.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 3, k * 10 + 1), AnimatePaths_OSDControl_ProMode_ModeItem_Apply[k - 1]));
                            }
                        }
                        items_2.Add(items_3_5);
                        items_Apply.Add(items_3_6);

                        //  InputSource
                        items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 4, 0), "\\11_1_4_0_InputSource"));
                        items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 4)));

                        List<MenuItem> items_3_7 = new List<MenuItem>();
                        List<MenuItem> items_3_8 = new List<MenuItem>();
                        // Input sources test EnumInputSource_CMD values 0 to 3 (k - 1), while the
                        // item number stays k. Value 0 therefore becomes item 1 with apply entry
                        // 11.
                        for (int k = 1; k <= 4; k++)
                        {
                            if (List_MonitorItem[i - 1].InputSource.Contains((OSDControl.EnumInputSource_CMD)Enum.Parse(typeof(OSDControl.EnumInputSource_CMD), (k - 1).ToString())))
                            {
                                items_3_7.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 4, k), AnimatePaths_OSDControl_InputSource_ModeItem[k - 1]));
                                items_3_8.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 4, k * 10 + 1), AnimatePaths_OSDControl_InputSource_ModeItem_Apply[k - 1]));
                            }
                        }
                        items_2.Add(items_3_7);
                        items_Apply.Add(items_3_8);

                        //  ScreenAssistance
                        if (List_MonitorItem[i - 1].isScreenAssistanceSupport)
                        {
                            items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 5, 0), "\\11_1_5_0_ScreenAssistance"));
                            items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 5)));

                            List<MenuItem> items_3_9 = new List<MenuItem>();
                            List<MenuItem> items_3_10 = new List<MenuItem>();
                            // The loop count comes from
                            // OSDControl_ScreenAssistance_ModeItemNumber, so both path arrays used
                            // for the matching aim type must hold at least that many entries.
                            for (int k = 1; k <= OSDControl_ScreenAssistance_ModeItemNumber; k++)
                            {
                                // An AimType other than these two cases adds nothing in the loop,
                                // leaving both lists for this mode empty while the mode itself is
                                // still listed.
                                switch (List_MonitorItem[i - 1].AimType)
                                {
                                    case ((int)OSDControl.EnumAimType.Small_round):
                                        items_3_9.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 5, k), AnimatePaths_OSDControl_ScreenAssistance_Type0_ModeItem[k - 1]));
                                        // Screen assistance apply entries use k * 10 + 9 instead
                                        // of + 1. For example, k = 2 gives 29.
                                        items_3_10.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 5, k * 10 + 9), AnimatePaths_OSDControl_ScreenAssistance_Type0_ModeItem_Apply[k - 1]));
                                        break;
                                    case ((int)OSDControl.EnumAimType.Big_round):
                                        items_3_9.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 5, k), AnimatePaths_OSDControl_ScreenAssistance_Type1_ModeItem[k - 1]));
                                        items_3_10.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 5, k * 10 + 9), AnimatePaths_OSDControl_ScreenAssistance_Type1_ModeItem_Apply[k - 1]));
                                        break;
                                }
                            }
                            items_2.Add(items_3_9);
                            items_Apply.Add(items_3_10);
                        }

                        //  SmartCrosshair
                        if (List_MonitorItem[i - 1].isSmartCrosshairSupport)
                        {
                            items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 6, 0), "\\11_1_6_0_SmartCrosshair"));
                            items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 6)));

                            List<MenuItem> items_3_11 = new List<MenuItem>();
                            List<MenuItem> items_3_12 = new List<MenuItem>();
                            // Crosshair choices are not filtered by the monitor: all 8 are added
                            // whenever the feature is supported, so both path arrays need 8
                            // entries.
                            for (int k = 1; k <= 8; k++)
                            {
                                items_3_11.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 6, k), AnimatePaths_OSDControl_SmartCrosshair_ModeItem[k - 1]));
                                items_3_12.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 6, k * 10 + 1), AnimatePaths_OSDControl_SmartCrosshair_ModeItem_Apply[k - 1]));
                            }
                            items_2.Add(items_3_11);
                            items_Apply.Add(items_3_12);
                        }

                        //  NightVersion
                        if (List_MonitorItem[i - 1].isNightVersionSupport)
                        {
                            items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 7, 0), "\\11_1_7_0_NightVersion"));
                            items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 7)));

                            List<MenuItem> items_3_13 = new List<MenuItem>();
                            List<MenuItem> items_3_14 = new List<MenuItem>();
                            // Five fixed choices, taken unfiltered from the paired path arrays.
                            for (int k = 1; k <= 5; k++)
                            {
                                items_3_13.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 7, k), AnimatePaths_OSDControl_NightVersion_ModeItem[k - 1]));
                                items_3_14.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 7, k * 10 + 1), AnimatePaths_OSDControl_NightVersion_ModeItem_Apply[k - 1]));
                            }
                            items_2.Add(items_3_13);
                            items_Apply.Add(items_3_14);
                        }

                        //  ResponseTime
                        if (List_MonitorItem[i - 1].isResponseTimeSupport)
                        {
                            items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 8, 0), "\\11_1_8_0_ResponseTime"));
                            items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 8)));

                            List<MenuItem> items_3_15 = new List<MenuItem>();
                            List<MenuItem> items_3_16 = new List<MenuItem>();
                            // Three fixed choices, taken unfiltered from the paired path arrays.
                            for (int k = 1; k <= 3; k++)
                            {
                                items_3_15.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 8, k), AnimatePaths_OSDControl_ResponseTime_ModeItem[k - 1]));
                                items_3_16.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 8, k * 10 + 1), AnimatePaths_OSDControl_ResponseTime_ModeItem_Apply[k - 1]));
                            }
                            items_2.Add(items_3_15);
                            items_Apply.Add(items_3_16);
                        }

                        //  OptixScope
                        if (List_MonitorItem[i - 1].isOptixScopeSupport)
                        {
                            items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 9, 0), "\\11_1_9_0_OptixScope"));
                            items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 9)));

                            List<MenuItem> items_3_17 = new List<MenuItem>();
                            List<MenuItem> items_3_18 = new List<MenuItem>();
                            // One choice and one apply entry. This mode's Level3 number, 9,
                            // selects the direct-switch case in the link switch below.
                            items_3_17.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 9, 1), "\\11_1_9_1_OptixScope_Off"));
                            items_3_18.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 9, 11), "\\11_1_9_11_OptixScope_OffToOn"));
                            items_2.Add(items_3_17);
                            items_Apply.Add(items_3_18);
                        }

                        //  PIPPBP
                        if (List_MonitorItem[i - 1].isPIPPBPSupport)
                        {
                            items.Add(new MenuItem_OSDControl_Mode(new MenuItem_Index(11, i, 10, 0), "\\11_1_10_0_PIPPBP"));
                            items_Transition.Add(new MenuItem_OSDControl_Transition_OSDControl_ModeItem(new MenuItem_Index(11, 0, i, 10)));

                            List<MenuItem> items_3_19 = new List<MenuItem>();
                            List<MenuItem> items_3_20 = new List<MenuItem>();
                            // Two choices, PIP and PBP, each paired with the apply entry at the
                            // same position. The default link case pairs choice k with apply entry
                            // k, so both lists must keep the same length and order.
                            items_3_19.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 10, 1), "\\11_1_10_1_PIPPBP_PIP_Off"));
                            items_3_19.Add(new MenuItem_OSDControl_ModeItem(new MenuItem_Index(11, i, 10, 2), "\\11_1_10_2_PIPPBP_PBP_Off"));
                            items_3_20.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 10, 11), "\\11_1_10_11_PIPPBP_PIP_OffToOn"));
                            // The second apply entry takes its item number from MaxStyleNumber.
                            items_3_20.Add(new MenuItem_OSDControl_ModeItem_Apply(new MenuItem_Index(11, i, 10, MaxStyleNumber), "\\11_1_10_21_PIPPBP_PBP_OffToOn"));
                            items_2.Add(items_3_19);
                            items_Apply.Add(items_3_20);
                        }

                        // These are appended once per monitor, so outer index i - 1 of each list
                        // matches position i - 1 of Menus_Level2_OSDControl_Monitor.
                        List_Menus_Level3_OSDControl_Modes.Add(items);
                        List_Menus_Level3_OSDControl_Modes_Transition.Add(items_Transition);
                        List_Menus_Level4_OSDControl_ModeItems.Add(items_2);
                        List_Menus_Level4_OSDControl_ModeItems_Apply.Add(items_Apply);
                    }

                    // Registration walks the lists in the same shape as the removal at the top of
                    // the method, so the next call removes exactly these keys. Transition entries
                    // are left out here as well.
                    if (Menus_Level2_OSDControl_Monitor.Count > 0)
                    {
                        foreach (MenuItem_OSDControl_Monitor item in Menus_Level2_OSDControl_Monitor)
                        {
                            MenuItem_AllMenus.Add(item.menuIndex.StringIndex, item);
                        }

                        foreach (List<MenuItem> items in List_Menus_Level3_OSDControl_Modes)
                        {
                            foreach (MenuItem_OSDControl_Mode item in items)
                            {
                                MenuItem_AllMenus.Add(item.menuIndex.StringIndex, item);
                            }
                        }

                        foreach (List<List<MenuItem>> items in List_Menus_Level4_OSDControl_ModeItems)
                        {
                            foreach (List<MenuItem> items2 in items)
                            {
                                foreach (MenuItem_OSDControl_ModeItem item in items2)
                                {
                                    MenuItem_AllMenus.Add(item.menuIndex.StringIndex, item);
                                }
                            }
                        }

                        foreach (List<List<MenuItem>> items in List_Menus_Level4_OSDControl_ModeItems_Apply)
                        {
                            foreach (List<MenuItem> items2 in items)
                            {
                                foreach (MenuItem_OSDControl_ModeItem_Apply item in items2)
                                {
                                    MenuItem_AllMenus.Add(item.menuIndex.StringIndex, item);
                                }
                            }
                        }
                    }
                }

                //  MenuLink
                Menu_OSDControl.NextMenu = Menu_OSDControl_Transition;
                // Going back from OSD control returns to the origin menu. Just below, the
                // transition skips the monitor level when exactly one monitor exists, going
                // straight to its first mode (brightness, always present), and returns to
                // Menu_Origin when there are none.
                Menu_OSDControl.previousMenu = Menu_Origin;

                //  Transition
                Menu_OSDControl_Transition.NextMenu = (Menus_Level2_OSDControl_Monitor.Count > 0) ? ((Menus_Level2_OSDControl_Monitor.Count==1)? List_Menus_Level3_OSDControl_Modes[0][0]: Menus_Level2_OSDControl_Monitor[0]) : Menu_Origin;

                for (int i = 0; i < Menus_Level2_OSDControl_Monitor.Count; i++)
                {
                    // Left and right wrap around the monitor list. With 3 monitors, i = 0 links
                    // left to 2 and right to 1, and i = 2 links left to 1 and right to 0. With one
                    // monitor, both links point to itself.
                    int index_3 = ((i - 1) < 0) ? (Menus_Level2_OSDControl_Monitor.Count - 1) : (i - 1);
                    int index_4 = ((i + 1) >= Menus_Level2_OSDControl_Monitor.Count) ? 0 : (i + 1);
                    // Entering a monitor lands on its first mode, brightness.
                    Menus_Level2_OSDControl_Monitor[i].NextMenu = List_Menus_Level3_OSDControl_Modes[i][0];
                    Menus_Level2_OSDControl_Monitor[i].previousMenu = Menu_OSDControl;
                    Menus_Level2_OSDControl_Monitor[i].LeftMenu = Menus_Level2_OSDControl_Monitor[index_3];
                    Menus_Level2_OSDControl_Monitor[i].RightMenu = Menus_Level2_OSDControl_Monitor[index_4];
                }

                for (int i = 0; i < Menus_Level2_OSDControl_Monitor.Count; i++)
                {
                    for (int j = 0; j < List_Menus_Level3_OSDControl_Modes[i].Count; j++)
                    {
                        // Modes of one monitor form the same wrapping ring as the monitors.
                        int index_3 = ((j - 1) < 0) ? (List_Menus_Level3_OSDControl_Modes[i].Count - 1) : (j - 1);
                        int index_4 = ((j + 1) >= List_Menus_Level3_OSDControl_Modes[i].Count) ? 0 : (j + 1);
                        // Each mode leads to the transition at the same position, which exists
                        // because modes and transitions are added in pairs.
                        List_Menus_Level3_OSDControl_Modes[i][j].NextMenu = List_Menus_Level3_OSDControl_Modes_Transition[i][j];
                        // With a single monitor the monitor level is skipped going in, so going
                        // back skips it too and returns to Menu_OSDControl.
                        List_Menus_Level3_OSDControl_Modes[i][j].previousMenu = (Menus_Level2_OSDControl_Monitor.Count == 1) ?Menu_OSDControl: Menus_Level2_OSDControl_Monitor[i];
                        List_Menus_Level3_OSDControl_Modes[i][j].LeftMenu = List_Menus_Level3_OSDControl_Modes[i][index_3];
                        List_Menus_Level3_OSDControl_Modes[i][j].RightMenu = List_Menus_Level3_OSDControl_Modes[i][index_4];
                        // Reads element 0 of the mode's item list, or returns to the mode itself
                        // when that list is empty. Game, pro and input source lists are
                        // filtered by what the monitor reports, and screen assistance is filled
                        // only for the two handled aim types.
                        List_Menus_Level3_OSDControl_Modes_Transition[i][j].NextMenu = (List_Menus_Level4_OSDControl_ModeItems[i][j].Count > 0) ? List_Menus_Level4_OSDControl_ModeItems[i][j][0] : List_Menus_Level3_OSDControl_Modes[i][j];
                        // Backing out of a transition returns to its mode. No left or right links
                        // are set on transitions.
                        List_Menus_Level3_OSDControl_Modes_Transition[i][j].previousMenu = List_Menus_Level3_OSDControl_Modes[i][j];
                    }
                }
                for (int i = 0; i < Menus_Level2_OSDControl_Monitor.Count; i++)
                {
                    for (int j = 0; j < List_Menus_Level3_OSDControl_Modes[i].Count; j++)
                    {
                        // The switch uses the mode's own Level3 number, not j, because optional
                        // modes shift positions. For example, without Gaming, ProMode sits at j =
                        // 1 but still has Level3 = 3.
                        switch (List_Menus_Level3_OSDControl_Modes[i][j].menuIndex.Level3)
                        {
                            case (1):
                                {
                                    // For brightness, positions 0 and 1 of the apply list are
                                    // minus and plus. Every entry in this mode, whether the centre
                                    // choice or an apply entry, turns left to minus and right to
                                    // plus. NextMenu is not set here for these entries.
                                    int index_5 = 0;
                                    int index_6 = 1;
                                    for (int k = 0; k < List_Menus_Level4_OSDControl_ModeItems[i][j].Count; k++)
                                    {
                                        List_Menus_Level4_OSDControl_ModeItems[i][j][k].previousMenu = List_Menus_Level3_OSDControl_Modes[i][j];
                                        List_Menus_Level4_OSDControl_ModeItems[i][j][k].LeftMenu = List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][index_5];
                                        List_Menus_Level4_OSDControl_ModeItems[i][j][k].RightMenu = List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][index_6];
                                    }
                                    for (int k = 0; k < List_Menus_Level4_OSDControl_ModeItems_Apply[i][j].Count; k++)
                                    {
                                        List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].previousMenu = List_Menus_Level3_OSDControl_Modes[i][j];
                                        List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].LeftMenu = List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][index_5];
                                        List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].RightMenu = List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][index_6];
                                    }
                                }
                                break;
                            case (9):  //直接切换
                                // For OptixScope, pressing a choice goes to the apply entry at the
                                // same k, and the apply entry's NextMenu is itself. No left or
                                // right links are set in this case.
                                for (int k = 0; k < List_Menus_Level4_OSDControl_ModeItems[i][j].Count; k++)
                                {
                                    List_Menus_Level4_OSDControl_ModeItems[i][j][k].NextMenu = List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k];
                                    List_Menus_Level4_OSDControl_ModeItems[i][j][k].previousMenu = List_Menus_Level3_OSDControl_Modes[i][j];
                                    List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].NextMenu = List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k];
                                    List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].previousMenu = List_Menus_Level3_OSDControl_Modes[i][j];
                                }
                                break;
                            default:
                                // All other modes form a ring of choices. With 4 choices, k = 0
                                // links left to 3 and right to 1. Pressing choice k goes to apply
                                // entry k.
                                for (int k = 0; k < List_Menus_Level4_OSDControl_ModeItems[i][j].Count; k++)
                                {
                                    // The apply list has the same length as the choice list
                                    // because the two are filled in pairs, so indexing the apply
                                    // list with k stays in range.
                                    int index_5 = ((k - 1) < 0) ? (List_Menus_Level4_OSDControl_ModeItems[i][j].Count - 1) : (k - 1);
                                    int index_6 = ((k + 1) >= List_Menus_Level4_OSDControl_ModeItems[i][j].Count) ? 0 : (k + 1);
                                    List_Menus_Level4_OSDControl_ModeItems[i][j][k].NextMenu = List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k];
                                    List_Menus_Level4_OSDControl_ModeItems[i][j][k].previousMenu = List_Menus_Level3_OSDControl_Modes[i][j];
                                    List_Menus_Level4_OSDControl_ModeItems[i][j][k].LeftMenu = List_Menus_Level4_OSDControl_ModeItems[i][j][index_5];
                                    List_Menus_Level4_OSDControl_ModeItems[i][j][k].RightMenu = List_Menus_Level4_OSDControl_ModeItems[i][j][index_6];
                                    // An apply entry's NextMenu is itself. Its left and right
                                    // links lead to the neighbouring plain choices, not to other
                                    // apply entries, so turning after applying moves to an
                                    // unapplied neighbour.
                                    List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].NextMenu = List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k];
                                    List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].previousMenu = List_Menus_Level3_OSDControl_Modes[i][j];
                                    List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].LeftMenu = List_Menus_Level4_OSDControl_ModeItems[i][j][index_5];
                                    List_Menus_Level4_OSDControl_ModeItems_Apply[i][j][k].RightMenu = List_Menus_Level4_OSDControl_ModeItems[i][j][index_6];
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
