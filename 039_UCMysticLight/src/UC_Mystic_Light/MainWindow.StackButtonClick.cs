/*
 * Handles a click on a device toggle button in the window's device stack. It decides whether the
 * click may switch the edited device, leaves an all-sync mode when needed, runs per-device setup
 * and loads the profile for the chosen device. Each button's Tag is a '|'-separated string: field
 * 0 is a style name, field 1 a device ID, and field 2 an index into MainData.List_PartItem. The
 * stages run in a fixed order: confirmation guards that revert the toggle and return, direct
 * clearing of an all-sync registry flag when few devices exist, shared state reset,
 * device-specific branches, profile loading, and a deferred Apply posted to the dispatcher after
 * all-sync was left. State is shared through registry values under "LED", the static MainData and
 * DataCenter holders, and window fields such as CurrentTbtn, ChosenTbtn, bleaveallsync and the
 * per-device AllsyncCancel flags.
 */
using Microsoft.Win32;
using static UC_Mystic_Light.Multimedia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using UC_Mystic_Light;
namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl, IComponentConnector
    {
        /// <summary>
        /// The sender must be a ToggleButton whose Tag holds '|'-separated fields. Most paths read
        /// fields 1 and 2 without checking that they exist. ToggleButton flips IsChecked before
        /// raising Click, so every branch that refuses the switch sets the clicked button back to
        /// unchecked itself.
        /// </summary>
        public void stack_button_Click(object sender, RoutedEventArgs e)
        {
            // Clicks before initialisation finishes are ignored. The check state the ToggleButton
            // already changed is left as it is.
            if (!bInited) { return; }
            ToggleButton tg = sender as ToggleButton;
            // AllSyncChan is read once and only tested with Contains. A channel counts as part of
            // all-sync whenever its style name appears anywhere in this text.
            string strChan = MainData.GetRegKey("LED", "AllSyncChan");
            // Pending per-key edits block a device switch. A hotkey-driven click (bHotkey) is the
            // exception: it drops the pending-edit marker and the switch goes on through the rest
            // of the handler.
            if (DataCenter.bModified_PerKey)
            {
                if (bHotkey)
                {
                    DataCenter.bModified_PerKey = false;
                }
                else
                {
                    // The clicked button is unchecked and the current one rechecked, so the stack
                    // still shows the old selection while the leave-page popup is open.
                    // bModified_PerKey_Tbtn marks that the popup came from a stack button, and
                    // ChosenTbtn keeps the clicked one.
                    tg.IsChecked = false;
                    CurrentTbtn.IsChecked = true;
                    DataCenter.bModified_PerKey_Tbtn = true;
                    ChosenTbtn = tg;
                    ShowPopWindow_LeavePage(true); return;
                }
            }
            else
            {
                // Reached only without pending per-key edits. With per-key all-sync on and more
                // than one part item, clicking a listed per-key device opens the leave-all-sync
                // popup instead of switching. With exactly one part item, the same devices are
                // handled further down by clearing the flag directly.
                if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && MainData.List_PartItem.Count > 1)
                {
                    // Field 1 of the Tag is the device ID, so the Tag needs at least one '|'. Each
                    // comparison splits the Tag again, and a match on any listed ID or on
                    // Class_26Zone.DeviceID takes this branch.
                    if ((tg.Tag.ToString().Split('|')[1] == "VID_1462&PID_1565" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_1462&PID_1601" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1602" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1604" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1606" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1608" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_2633" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_1462&PID_1603" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1607" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1801" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_2654" ||
                        tg.Tag.ToString().Split('|')[1] == Class_26Zone.DeviceID)) //GK650DH /GK311M /GS650/GK650DS /GS850/GK861/GK850/GS850/ACP500/VIMAX650
                         
                    {
                        // This is the pattern of every popup branch in this first stage. It
                        // reverts the toggle, stores the clicked button in ChosenTbtn and shows
                        // the leave-all-sync popup with its localized sentence. It then returns,
                        // so nothing later in the handler runs for this click.
                        tg.IsChecked = false;
                        ChosenTbtn = tg;
                        ShowPopWindow_LeaveAllSync(true);
                        SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                        return;
                    }
                }
            }

            if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1") //把GM31 panel關閉時 按mainindex的滅燈按鈕 push GM確認 那預覽會卡住
            {
                // This is a substring test on the whole Tag, not a field comparison. Any Tag
                // containing either style name matches, regardless of the device ID in field 1.
                if (tg.Tag.ToString().Contains("Style_Button_MB") || tg.Tag.ToString().Contains("Style_Button_SPB"))
                {
                    // The Count check keeps index 0 valid. Only a first part item whose first
                    // chipset is NUC126_MB800 causes the popup, and the popup appears no matter
                    // how many part items exist.
                    if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800) //mb
                    {
                        tg.IsChecked = false;
                        ChosenTbtn = tg;
                        ShowPopWindow_LeaveAllSync(true);
                        SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                        return;
                    }
                }
            }

            // Index of the first part item whose ItemType contains "V0". It is read again below to
            // get that item's chipset for the VGA checks.
            int i = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
            // VGA leaves all-sync through the popup only if four conditions all hold: bAllSync_VGA
            // is "1", the Tag names the VGA style, the VGA item's chipset is ITE10 or NV5, and
            // AllSyncChan lists the VGA style.
            if (MainData.GetRegKey("LED", "bAllSync_VGA") == "1" && tg.Tag.ToString().Contains("Style_Button_VGA") && MainData.List_PartItem.Count > 0)
            {
                if (MainData.List_PartItem[i].Chipest[0] == EnumChipest.ITE10 || MainData.List_PartItem[i].Chipest[0] == EnumChipest.NV5)
                {
                    if (strChan.Contains("Style_Button_VGA")) //有開同步vga但關閉vga panel打開bb(AllSync_Vga為off)但所有裝置中皆可同步vga
                    {
                        bVGA_AllSyncCancel = true;
                        tg.IsChecked = false;
                        ChosenTbtn = tg;
                        ShowPopWindow_LeaveAllSync(true);
                        SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                        return;
                    }
                }
            }

            // The PSU and block-fan branches each need three things at once: their own all-sync
            // registry flag, a Tag containing the style, and AllSyncChan listing the style. If
            // AllSyncChan lacks the style, the click falls through to the direct flag-clearing
            // branches further down.
            if (MainData.GetRegKey("LED", "bAllSync_PSU") == "1" && tg.Tag.ToString().Contains("Style_Button_PSU") && strChan.Contains("Style_Button_PSU"))
            {
                bPSU_AllSyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }
            if (MainData.GetRegKey("LED", "bAllSync_CubeFan") == "1" && tg.Tag.ToString().Contains("Style_Button_BlocksFan") && strChan.Contains("Style_Button_BlocksFan"))
            {
                bCubeFan_AllSyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }

            // Registry keys for these wireless devices are built from the class's MKTName, as
            // "bAllSync_" + MKTName. This keyboard branch accepts two device IDs for the same
            // flag.
            if (MainData.GetRegKey("LED", "bAllSync_" + Class_STRIKE_PRO_WIRELESS.MKTName) == "1" && tg.Tag.ToString().Contains("Style_Button_KeyBoard") && strChan.Contains("Style_Button_KeyBoard"))
            {
                if (tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_B231" || tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1620")
                {
                    bSTRIKE_PRO_WIRELESS_AllsyncCancel = true;
                    tg.IsChecked = false;
                    ChosenTbtn = tg;
                    ShowPopWindow_LeaveAllSync(true);
                    SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                    return;
                }
            }

            // The trailing '|' in "Style_Button_Mouse|" stops a Tag whose style field is
            // "Style_Button_MouseDock" from matching, because that name starts with the mouse
            // style name. Only the two listed device IDs lead to the popup.
            if (MainData.GetRegKey("LED", "bAllSync_" + Class_VERSA_PRO_WIRELESS.MKTName) == "1" && tg.Tag.ToString().Contains("Style_Button_Mouse|") && strChan.Contains("Style_Button_Mouse") && (tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_361A" || tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1FC6"))
            {
                bMOUSE_VERSA_PRO_WIRELESS_AllsyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }

            // Same test as the mouse branch above, with its own flag key and its own pair of
            // device IDs. A mouse Tag carrying neither pair's IDs passes both branches untouched.
            if (MainData.GetRegKey("LED", "bAllSync_" + Class_VERSA_300_WIRELESS_8K.MKTName) == "1" && tg.Tag.ToString().Contains("Style_Button_Mouse|") && strChan.Contains("Style_Button_Mouse") && (tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_8BA3" || tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_E77E"))
            {
                bVERSA_300_WIRELESS_8K_AllsyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }

            // Only a Tag containing "Style_Button_MouseDock|" passes. The dock therefore needs its
            // own style field and is not caught by the mouse branches above.
            if (MainData.GetRegKey("LED", "bAllSync_Dock") == "1" && tg.Tag.ToString().Contains("Style_Button_MouseDock|") && strChan.Contains("Style_Button_MouseDock"))
            {
                bMOUSEDOCKPRO_AllsyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }

            // These five branches (Liberator, monitor, GM51, VERSA300Elite, MLG edition) ask
            // through the popup only when more than two part items exist, and they do not consult
            // AllSyncChan. With one item, or two items while per-key all-sync is on, the same
            // flags are cleared directly further down.
            if (MainData.GetRegKey("LED", "Liberator_AllSync") == "1" && MainData.List_PartItem.Count > 2 && (tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_40C1" || tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_4C42" || tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_EA38"))
            {
                bLiberator_AllsyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }

            // The monitor has a single device ID here and follows the same more-than-two-items
            // rule as the Liberator branch.
            if (MainData.GetRegKey("LED", "Monitor_AllSync") == "1" && MainData.List_PartItem.Count > 2 && tg.Tag.ToString().Split('|')[1] == "VID_1462&PID_3FA4")
            {
                bMonitor_AllsyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }
            // GM51 and GM51W share the GM51_AllSync flag, so either of the two IDs opens the
            // popup.
            if (MainData.GetRegKey("LED", "GM51_AllSync") == "1" && MainData.List_PartItem.Count > 2 && (tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_0D51" || tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_0D5B"))
            {
                bGM51_AllsyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }

            if (MainData.GetRegKey("LED", "VERSA300Elite_AllSync") == "1" && MainData.List_PartItem.Count > 2 && tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_87CF")
            {
                bVERSA300Elite_AllsyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }
            if (MainData.GetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION_AllSync") == "1" && MainData.List_PartItem.Count > 2 && tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_BB4B")
            {
                bVERSA_WIRELESS_MLG_EDITION_AllsyncCancel = true;
                tg.IsChecked = false;
                ChosenTbtn = tg;
                ShowPopWindow_LeaveAllSync(true);
                SentenceIfLeaveAllSync.Text = TryFindResource("StringSentenceIfLeaveAllSync") as string;
                return;
            }
            // From here the click is allowed, and these branches leave all-sync without asking.
            // With per-key all-sync on and exactly one part item, a listed per-key device clears
            // PerKey_AllSync directly. Any other device in that situation clears nothing, because
            // the chain after the else is skipped.
            if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && MainData.List_PartItem.Count == 1)
            {
                if ((tg.Tag.ToString().Split('|')[1] == "VID_1462&PID_1565" || //GK650D
                    tg.Tag.ToString().Split('|')[1] == "VID_1462&PID_1601" || //GK311M
                    tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1602" || //GS650
                    tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1604" || //GK650DS
                    tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1606" || //GS850
                    tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1608" || //GK861
                    tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_2633" || //GK850
                    tg.Tag.ToString().Split('|')[1] == "VID_1462&PID_1603" || //GS850+
                    tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1607" || //GS850P
                    tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_1801" || //ACP500
                    tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_2654" ||
                    tg.Tag.ToString().Split('|')[1] == Class_26Zone.DeviceID)) //viamx650
                {
                    // This is the pattern of every clearing branch below. It shows the main mask
                    // and the loading canvas, starts the story animation, writes "0" to the flag,
                    // and pauses the UI thread for 200 ms. It then sets bleaveallsync, so the end
                    // of the handler posts an Apply.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    MainData.SetRegKey("LED", "PerKey_AllSync", "0", RegistryValueKind.String); //close allsync flag
                    Thread.Sleep(200);
                    bleaveallsync = true;
                }
            }
            else
            {
                // Reached when per-key all-sync is off or the part-item count is not one. Each
                // condition requires either exactly one part item, or two part items with per-key
                // all-sync on. Branch order sets precedence: only the first flag whose condition
                // holds is compared with the clicked device, and later flags in the chain are not
                // examined.
                if (MainData.GetRegKey("LED", "GM51_AllSync") == "1" &&
                    ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                     MainData.List_PartItem.Count == 1))
                {
                    // Either GM51 ID clears the shared GM51_AllSync flag.
                    if (tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_0D51" ||
                        tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_0D5B")
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "GM51_AllSync", "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                }
                else if (MainData.GetRegKey("LED", "bAllSync_" + Class_STRIKE_PRO_WIRELESS.MKTName) == "1" &&
                    ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                     MainData.List_PartItem.Count == 1))
                {
                    // The wireless keyboard and mouse branches compare field 1 with the class's
                    // DeviceID and clear the key built from its MKTName. That key is the same one
                    // the popup stage tested.
                    if (tg.Tag.ToString().Split('|')[1] == Class_STRIKE_PRO_WIRELESS.DeviceID)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "bAllSync_" + Class_STRIKE_PRO_WIRELESS.MKTName, "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                }
                else if (MainData.GetRegKey("LED", "bAllSync_" + Class_STRIKE_700_WIRELESS_8K_HE.MKTName) == "1" &&
                    ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                     MainData.List_PartItem.Count == 1))
                {
                    if (tg.Tag.ToString().Split('|')[1] == Class_STRIKE_700_WIRELESS_8K_HE.DeviceID)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "bAllSync_" + Class_STRIKE_700_WIRELESS_8K_HE.MKTName, "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                }
                else if (MainData.GetRegKey("LED", "VERSA300Elite_AllSync") == "1" &&
                    ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                     MainData.List_PartItem.Count == 1))
                {
                    if (tg.Tag.ToString().Split('|')[1] == Class_VERSA300Elite.DeviceID)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "VERSA300Elite_AllSync", "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                }
                else if (MainData.GetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION_AllSync") == "1" &&
                    ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                     MainData.List_PartItem.Count == 1))
                {
                    if (tg.Tag.ToString().Split('|')[1] == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION_AllSync", "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                }
                else if (MainData.GetRegKey("LED", "bAllSync_" + Class_VERSA_PRO_WIRELESS.MKTName) == "1" &&
                    ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                     MainData.List_PartItem.Count == 1))
                {
                    if (tg.Tag.ToString().Split('|')[1] == Class_VERSA_PRO_WIRELESS.DeviceID)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "bAllSync_" + Class_VERSA_PRO_WIRELESS.MKTName, "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                }
                else if (MainData.GetRegKey("LED", "bAllSync_" + Class_VERSA_300_WIRELESS_8K.MKTName) == "1" &&
                    ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                     MainData.List_PartItem.Count == 1))
                {
                    if (tg.Tag.ToString().Split('|')[1] == Class_VERSA_300_WIRELESS_8K.DeviceID)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "bAllSync_" + Class_VERSA_300_WIRELESS_8K.MKTName, "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                }
                else
                {
                    if (MainData.GetRegKey("LED", "bAllSync_" + Class_VERSA_300_WIRELESS_8K.MKTName) == "1" &&
                        ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                         MainData.List_PartItem.Count == 1))
                    {
                        if (tg.Tag.ToString().Split('|')[1] == Class_VERSA_300_WIRELESS_8K.DeviceID)
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            Canvas_Loading.Visibility = Visibility.Visible;
                            story.Begin();
                            MainData.SetRegKey("LED", "bAllSync_" + Class_VERSA_300_WIRELESS_8K.MKTName, "0", RegistryValueKind.String); //close allsync flag
                            Thread.Sleep(200);
                            bleaveallsync = true;
                        }
                    }
                    else if (MainData.GetRegKey("LED", "bAllSync_Dock") == "1" &&
                        ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                         MainData.List_PartItem.Count == 1))
                    {
                        if (tg.Tag.ToString().Split('|')[1] == Class_MOUSE_DOCK_PRO.DeviceID)
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            Canvas_Loading.Visibility = Visibility.Visible;
                            story.Begin();
                            MainData.SetRegKey("LED", "bAllSync_Dock", "0", RegistryValueKind.String); //close allsync flag
                            Thread.Sleep(200);
                            bleaveallsync = true;
                        }
                    }
                    else if (MainData.GetRegKey("LED", "Liberator_AllSync") == "1" &&
                        ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                         MainData.List_PartItem.Count == 1))
                    {
                        if (tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_40C1" || tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_4C42" || tg.Tag.ToString().Split('|')[1] == "VID_0DB0&PID_EA38")
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            Canvas_Loading.Visibility = Visibility.Visible;
                            story.Begin();
                            MainData.SetRegKey("LED", "Liberator_AllSync", "0", RegistryValueKind.String); //close allsync flag
                            Thread.Sleep(200);
                            bleaveallsync = true;
                        }
                    }
                    else if (MainData.GetRegKey("LED", "Monitor_AllSync") == "1" &&
                        ((MainData.List_PartItem.Count == 2 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1") ||
                         MainData.List_PartItem.Count == 1))
                    {
                        if (tg.Tag.ToString().Split('|')[1] == "VID_1462&PID_3FA4")
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            Canvas_Loading.Visibility = Visibility.Visible;
                            story.Begin();
                            MainData.SetRegKey("LED", "Monitor_AllSync", "0", RegistryValueKind.String); //close allsync flag
                            Thread.Sleep(200);
                            bleaveallsync = true;
                        }
                    }
                    else if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800 && tg.Tag.ToString().Split('|')[0] == "Style_Button_MB")
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "PerKey_AllSync", "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                    else if (MainData.GetRegKey("LED", "bAllSync_VGA") == "1" && MainData.List_PartItem.Count > 0 && tg.Tag.ToString().Split('|')[0] == "Style_Button_VGA")
                    {
                        i = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
                        if (MainData.List_PartItem[i].Chipest[0] == EnumChipest.ITE10 || MainData.List_PartItem[i].Chipest[0] == EnumChipest.NV5)
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            Canvas_Loading.Visibility = Visibility.Visible;
                            story.Begin();
                            MainData.SetRegKey("LED", "bAllSync_VGA", "0", RegistryValueKind.String); //close allsync flag
                            Thread.Sleep(200);
                            bleaveallsync = true;
                        }
                    }
                    else if (MainData.GetRegKey("LED", "bAllSync_PSU") == "1" && MainData.List_PartItem.Count > 0 && tg.Tag.ToString().Split('|')[0] == "Style_Button_PSU")
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "bAllSync_PSU", "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                    else if (MainData.GetRegKey("LED", "bAllSync_CubeFan") == "1" && MainData.List_PartItem.Count > 0 && tg.Tag.ToString().Split('|')[0] == "Style_Button_BlocksFan")
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                        MainData.SetRegKey("LED", "bAllSync_CubeFan", "0", RegistryValueKind.String); //close allsync flag
                        Thread.Sleep(200);
                        bleaveallsync = true;
                    }
                }
            }
            // Profile 1 is loaded through profileFunction on every click that gets this far. Any
            // exception from it is caught and ignored, so the switch continues.
            try
            {
                profileFunction.LoadProfile(1);
            }
            catch (Exception ex)
            {
            }
            // IsStackBtn stays true from here until SetSyncState has run. It covers the span in
            // which device setup and profile loading happen for a stack click, and the monitor
            // early return also clears it.
            bApplyClick = false;
            IsStackBtn = true;
            // Animations are turned off only when tempList holds at least one item.
            if (tempList.Count > 0)
            {
                SetAnimationOff();
            }

            // CurrentTbtn moves to the clicked button before any device branch. The monitor early
            // return below therefore still leaves it as the current button.
            CurrentTbtn = tg;

            // tags is used by every branch below and is captured by the deferred Apply lambda at
            // the end.
            string[] tags = tg.Tag.ToString().Split('|');

            // A style-2 message left from an earlier click is hidden together with its mask first.
            // The wireless-mouse branches below may show it again.
            if (grid_Message_Style2.Visibility == Visibility.Visible)
            {
                grid_Message_Style2.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }

            if (tags != null)
            {
                // Device branches run only for Tags with exactly four fields; other Tags skip
                // straight to profile loading. Field 2 is parsed with Convert.ToInt32 and used as
                // an index into List_PartItem.
                if (tags.Count().Equals(4))
                {
                    // For GM31W, GM31W_GetVer caches whether a firmware version with major number
                    // 1 was seen, and only the exact text "False" triggers a query. For example,
                    // Version "1.03" splits to "1", so "True" is stored and later clicks skip the
                    // query. A Version of "2.00" leaves "False" and the message is shown.
                    if (tags[0].Equals("Style_Button_Mouse") && tags[1].Equals("VID_0DB0&PID_0D3B")) //GM31W
                    {
                        Multimedia.Device_GM31W.Init();
                        string gw = MainData.GetRegKey("LED", "GM31W_GetVer");
                        if (gw == "False")
                        {
                            Multimedia.Device_GM31W.GetVersion();
                            if (Class_GM31W.Version.Split('.')[0] == "1")
                            {
                                MainData.SetRegKey("LED", "GM31W_GetVer", "True", RegistryValueKind.String);
                                gw = "True";
                            }
                        }
                        // Unlike the other wireless mice, bMouseHotkey_F22_PopWindows is not
                        // recomputed for GM31W here, so its earlier value decides along with the
                        // version cache. When the message is shown, no SetLED flag is written.
                        if (bMouseHotkey_F22_PopWindows || gw == "False")
                        {
                            // A single UC_Mouse_PowerSave_Message is created lazily on MainData
                            // and reused by every mouse branch. The canvas is cleared before
                            // adding it, so only this message sits in it.
                            if (MainData.Mouse_PowerSave_Message == null)
                            {
                                MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                            }
                            // The text comes from the ML_StringLabelF22ErrorMessage resource. The
                            // open is logged through WriteErrLog with the device name in the
                            // entry.
                            MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                            Canvas_Message_Style2.Children.Clear();
                            Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                            grid_Message_Style2.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            MainData.LogMessage.WriteErrLog("-stack_button_Click GM31W PopWindows Open");
                        }
                        else
                        {
                            if (grid_Message_Style2.Visibility == Visibility.Visible)
                            {
                                grid_Message_Style2.Visibility = Visibility.Hidden;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            }
                            // The GM31WSetLED registry value is written "True" only on the path
                            // where no message is shown.
                            MainData.SetRegKey("LED", "GM31WSetLED", "True", RegistryValueKind.String);
                        }
                    }
                    else if (tags[0].Equals("Style_Button_Mouse") && tags[1].Equals("VID_0DB0&PID_0D51")) //GM51
                    {
                        if (bHotkey)
                        {
                            Multimedia.Device_GM51.InitStyleData();
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                        }
                        else
                        {
                            Multimedia.Device_GM51.ReSetProfileStyle();
                        }
                    }
                    else if (tags[0].Equals("Style_Button_Mouse") && tags[1].Equals("VID_0DB0&PID_0D5B")) //GM51W
                    {
                        // GM51W, VERSA300Elite and the MLG edition share one sequence. It runs
                        // Init, sets bMouseHotkey_F22_PopWindows when GetMACNumber returns 0
                        // (clears it otherwise), and applies the GM31W-style version cache under
                        // its own key. It then shows either the message or the SetLED flag,
                        // followed by the GM51-style hotkey split.
                        Multimedia.Device_GM51W.Init();
                        if (Multimedia.Device_GM51W.GetMACNumber() == 0)
                        {
                            // The value set here carries past this branch: while true, it stops
                            // Multimedia.LoadProfile from running further down for this click.
                            bMouseHotkey_F22_PopWindows = true;
                        }
                        else
                        {
                            bMouseHotkey_F22_PopWindows = false;
                        }
                        string gw = MainData.GetRegKey("LED", "GM51W_GetVer");
                        if (gw == "False")
                        {
                            Multimedia.Device_GM51W.GetVersion();
                            if (Class_GM51W.Version.Split('.')[0] == "1")
                            {
                                MainData.SetRegKey("LED", "GM51W_GetVer", "True", RegistryValueKind.String);
                                gw = "True";
                            }
                        }
                        if (bMouseHotkey_F22_PopWindows || gw == "False")
                        {
                            if (MainData.Mouse_PowerSave_Message == null)
                            {
                                MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                            }
                            MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                            Canvas_Message_Style2.Children.Clear();
                            Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                            grid_Message_Style2.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            MainData.LogMessage.WriteErrLog("-stack_button_Click GM51W PopWindows Open");
                        }
                        else
                        {
                            if (grid_Message_Style2.Visibility == Visibility.Visible)
                            {
                                grid_Message_Style2.Visibility = Visibility.Hidden;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            }
                            MainData.SetRegKey("LED", "GM51WSetLED", "True", RegistryValueKind.String);
                        }

                        // This hotkey split runs whether or not the message was shown above.
                        if (bHotkey)
                        {
                            Multimedia.Device_GM51W.InitStyleData();
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                        }
                        else
                        {
                            Multimedia.Device_GM51W.ReSetProfileStyle();
                        }
                    }
                    else if (tags[0].Equals("Style_Button_Mouse") && tags[1].Equals(Class_VERSA300Elite.DeviceID))
                    {
                        Multimedia.Device_VERSA300Elite.Init();
                        if (Multimedia.Device_VERSA300Elite.GetMACNumber() == 0)
                        {
                            bMouseHotkey_F22_PopWindows = true;
                        }
                        else
                        {
                            bMouseHotkey_F22_PopWindows = false;
                        }
                        string gw = MainData.GetRegKey("LED", "VERSA300Elite_GetVer");
                        if (gw == "False")
                        {
                            Multimedia.Device_VERSA300Elite.GetFWVersion();
                            if (Class_VERSA300Elite.Version.Split('.')[0] == "1")
                            {
                                MainData.SetRegKey("LED", "VERSA300Elite_GetVer", "True", RegistryValueKind.String);
                                gw = "True";
                            }
                        }
                        if (bMouseHotkey_F22_PopWindows || gw == "False")
                        {
                            if (MainData.Mouse_PowerSave_Message == null)
                            {
                                MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                            }
                            MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                            Canvas_Message_Style2.Children.Clear();
                            Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                            grid_Message_Style2.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            MainData.LogMessage.WriteErrLog("-stack_button_Click VERSA300Elite PopWindows Open");
                        }
                        else
                        {
                            if (grid_Message_Style2.Visibility == Visibility.Visible)
                            {
                                grid_Message_Style2.Visibility = Visibility.Hidden;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            }
                            MainData.SetRegKey("LED", "VERSA300EliteSetLED", "True", RegistryValueKind.String);
                        }

                        if (bHotkey)
                        {
                            Multimedia.Device_VERSA300Elite.InitStyleData();
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                        }
                        else
                        {
                            Multimedia.Device_VERSA300Elite.ReSetProfileStyle();
                        }
                    }
                    else if (tags[0].Equals("Style_Button_Mouse") && tags[1].Equals(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID))
                    {
                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.Init();
                        if (Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.GetMACNumber() == 0)
                        {
                            bMouseHotkey_F22_PopWindows = true;
                        }
                        else
                        {
                            bMouseHotkey_F22_PopWindows = false;
                        }
                        string gw = MainData.GetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION_GetVer");
                        if (gw == "False")
                        {
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.GetFWVersion();
                            if (Class_VERSA_WIRELESS_MLG_EDITION.Version.Split('.')[0] == "1")
                            {
                                MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION_GetVer", "True", RegistryValueKind.String);
                                gw = "True";
                            }
                        }
                        if (bMouseHotkey_F22_PopWindows || gw == "False")
                        {
                            if (MainData.Mouse_PowerSave_Message == null)
                            {
                                MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                            }
                            MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                            Canvas_Message_Style2.Children.Clear();
                            Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                            grid_Message_Style2.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            MainData.LogMessage.WriteErrLog("-stack_button_Click VERSA_WIRELESS_MLG_EDITION PopWindows Open");
                        }
                        else
                        {
                            if (grid_Message_Style2.Visibility == Visibility.Visible)
                            {
                                grid_Message_Style2.Visibility = Visibility.Hidden;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            }
                            MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITIONSetLED", "True", RegistryValueKind.String);
                        }

                        if (bHotkey)
                        {
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.InitStyleData();
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                        }
                        else
                        {
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.ReSetProfileStyle();
                        }
                    }
                    else if (tags[1].Equals("VID_1462&PID_3FA4")) //MAG274QRF_QD
                    {
                        string ver = "";
                        int iStart = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");//by DataCenter                      
                        if (iStart > -1)
                        {
                            string sStr = MainData.GetRegKey("LED", "MAG_ModelIndex" + (Convert.ToInt32(tags[2]) - iStart).ToString());
                        }
                        ver = MainData.GetRegKey("LED", "MAG_HighVersion" + (Convert.ToInt32(tags[2]) - iStart).ToString());
                        // HighVersion values "14", "02" or "45", or a part item whose LEDEffect is
                        // false, count as ready without a query. Any other case asks
                        // UpdateMonitorStatus.
                        if (ver == "14" || ver == "02" || ver == "45" || MainData.List_PartItem[Convert.ToInt32(tags[2])].LEDEffect.Equals(false))
                        {
                            bMonitorStatus = true;
                        }
                        else
                        {
                            bMonitorStatus = UpdateMonitorStatus();
                        }

                        // A monitor that is not ready still gets its sync state set, but the style
                        // combo goes back to its first entry and the handler returns. This skips
                        // the device number update, profile loading and any deferred Apply.
                        if (bMonitorStatus == false)
                        {
                            SetSyncState(tg);
                            IsStackBtn = false;
                            ComboBox_Style.SelectedIndex = 0;
                            return;
                        }
                        // The monitor's position is kept both on Device_Monitor and in the
                        // Monitor_DeviceNum registry value.
                        Multimedia.Device_Monitor.Monitor_DeviceNum = Convert.ToInt32(tags[2]) - iStart;
                        MainData.SetRegKey("LED", "Monitor_DeviceNum", Multimedia.Device_Monitor.Monitor_DeviceNum.ToString(), RegistryValueKind.String);
                    }
                    else if (tags[0].Equals("Style_Button_Liberator")) //ALIENWARE_AW_510
                    {
                        // Liberator devices are numbered from 1: field 2 minus the first matching
                        // index plus one, cast to byte. For example, field 2 "4" with iStart 2
                        // gives 3. Nothing is written when no part item has this device ID.
                        if (tags[1].Equals("VID_0DB0&PID_40C1") || tags[1].Equals("VID_0DB0&PID_4C42") || tags[1].Equals("VID_0DB0&PID_EA38"))
                        {
                            int iStart = MainData.List_PartItem.FindIndex(x => x.MainDevice == tags[1]);//by DataCenter
                            if (iStart > -1)
                            {
                                Multimedia.Device_Liberator.Device_Num = (byte)(Convert.ToInt32(tags[2]) - iStart + 1);
                                MainData.SetRegKey("LED", "Liberator_DeviceNum", Multimedia.Device_Liberator.Device_Num.ToString(), RegistryValueKind.String);
                            }
                        }
                    }
                }
            }
            // bLoadProfilebyXml ends up true exactly when Profile_<CurrentProfileIndex>.cfg exists
            // under MainData.DirPath; the initial true is always overwritten.
            bool bLoadProfilebyXml = true;
            bLoadProfilebyXml = File.Exists(MainData.DirPath + "Profile_" + CurrentProfileIndex.ToString() + ".cfg");

            // Multimedia.LoadProfile gets the Tag fields unless bLoadProfilebyTxt is set and the
            // .cfg file exists. That skip lasts one click, since the else branch clears
            // bLoadProfilebyTxt.
            if (bLoadProfilebyTxt.Equals(false) || bLoadProfilebyXml.Equals(false))
            {
                // Loading is also skipped while bMouseHotkey_F22_PopWindows is true, for example
                // after a wireless mouse reported a MAC number of 0 above.
                if (bMouseHotkey_F22_PopWindows == false)
                {
                    Multimedia.LoadProfile(tags, false);
                    if (bHotkey)
                    {
                        // A hotkey click writes the freshly loaded data back to the current
                        // profile slot through profileFunction.
                        profileFunction.SaveProfile(CurrentProfileIndex, true);
                    }
                }
            }
            else
            {
                bLoadProfilebyTxt = false;
            }
            // SetSyncState runs for every click that reaches this point, and it runs before
            // IsStackBtn is cleared.
            SetSyncState(tg);
            IsStackBtn = false;
            // For GK41-family keyboards (ItemType containing T06, T07 or T08 with one of the
            // listed names in ShowName), the device profile is loaded by MainDevice unless the
            // keyboard is in side mode. Any exception here is caught and ignored, such as a Tag
            // without field 2 or a non-numeric field 2.
            try
            {
                int i2 = Convert.ToInt32(tags[2]);
                if (MainData.List_PartItem[i2].ItemType.Contains("T06") ||
                    MainData.List_PartItem[i2].ItemType.Contains("T07") ||
                    MainData.List_PartItem[i2].ItemType.Contains("T08"))
                {
                    if (MainData.List_PartItem[i2].ShowName.Contains("VIGOR") ||
                        MainData.List_PartItem[i2].ShowName.Contains("CLUTCH") ||
                        MainData.List_PartItem[i2].ShowName.Contains("IMMERSE") ||
                        MainData.List_PartItem[i2].ShowName.Contains("STRIKE")) //GK41X
                    {
                        if (Multimedia.Device_GK41.SideMode == false)
                        {
                            LoadProfile_DeviceByMainDevice(MainData.List_PartItem[i2].MainDevice);
                        }
                    }
                }
            }
            catch { }

            //switch profile
            if (tags[0].Equals("Style_Button_BlocksFan") && tags[1].Equals("VID_0DB0&PID_1F1E"))
            {
                // For this block-fan device, the normal-device panel is refreshed only for profile
                // indexes 1 to 3. bCanPreview is false and bUpdateUI true only around
                // UpdateUI(-1); afterwards they are set back to true and false.
                if (MainData.Panel_NormalDevice != null)
                {
                    if(MainData.main_window.CurrentProfileIndex>0 && MainData.main_window.CurrentProfileIndex < 4)
                    {
                        MainData.Panel_NormalDevice.bCanPreview = false;
                        MainData.Panel_NormalDevice.bUpdateUI = true;
                        MainData.Panel_NormalDevice.UpdateUI(-1);
                        MainData.Panel_NormalDevice.bUpdateUI = false;
                        MainData.Panel_NormalDevice.bCanPreview = true;
                    }
                }

            }

            // When a clearing branch above left all-sync, the Apply is posted with BeginInvoke. It
            // therefore runs on the dispatcher after this handler has returned, and the lambda
            // uses the captured tags. Exceptions from posting are ignored.
            if (bleaveallsync == true)
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            // The block-fan device checks its profile and applies through its own
                            // panel. It then rewrites AllSyncChan in the registry, stops the
                            // loading animation, hides the canvas and clears bleaveallsync itself.
                            if (MainData.Panel_NormalDevice != null && tags[0].Equals("Style_Button_BlocksFan") && tags[1].Equals("VID_0DB0&PID_1F1E"))
                            {
                                MainData.Panel_NormalDevice.CheckProfileisNull(); //事實上只有tornadoLCD相關會用到
                                MainData.Panel_NormalDevice.Button_Apply_Click(null, null); //切換裝置時也一同Apply包含切換的那個(原先是沒有)
                                UpdateAllSyncChanReg();
                                story.Stop();
                                Canvas_Loading.Visibility = Visibility.Hidden;
                                if (bleaveallsync == true)
                                {
                                    bleaveallsync = false;
                                }
                            }
                            else
                            {
                                // Every other device goes through this window's
                                // Button_Apply_Click, with Button_Apply as the sender and no event
                                // args.
                                Button_Apply_Click(this.Button_Apply, null);
                            }
                        })
                    );
                }
                catch { }

            }
        }
    }
}
