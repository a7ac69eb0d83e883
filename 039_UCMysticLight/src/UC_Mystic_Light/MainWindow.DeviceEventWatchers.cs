/*
 * Reacts to registry-change events delivered through System.Management event watchers. Each
 * handler ignores its sender and event arguments and re-reads values under a fixed registry key,
 * then mirrors the requested lighting style or power-save state into this control. The usual path
 * runs on the watcher's thread: it checks an Apply value and validates a style index against a
 * part's Style list or against list_All. It then queues UI updates through the WPF Dispatcher and
 * writes status values back to the registry. When a part's LEDEffect flag is still false, the
 * handler blocks on a polling loop until its queued UI work has run, so the profile save comes
 * after that work. The handlers share MainData.List_PartItem, list_All, CurrentAllSyncStyleIndex,
 * CurrentPartTag and bMouseHotkey_F22_PopWindows with the rest of the partial class.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Forms;
using UC_Mystic_Light.Animation_MB;
using Microsoft.Win32;
using System.Windows.Shapes;
using System.Windows.Media.Media3D;
using UC_Mystic_Light.Animation_Sync;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        #region Mucle Menu Control
        //Event : TridentX2EventWatcher_EventArrived
        //Value : Apply + LedStyle_TridentX2
        internal void TridentX2EventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            #region TridentX2
            // Any exception from the registry reads, list indexing or profile save ends up in the
            // catch below and is logged, so it does not propagate back to the event watcher.
            try
            {
                // Only an Apply value of 1 starts the style change. Any other value skips straight
                // to the reset at the end of the try.
                if (MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync\\", "Apply") == 1)
                {
                    // The style index is read from the same key and indexes part 0's Style list.
                    // The bound check below rejects -1 and anything past the end, for example 5
                    // when Style holds five entries.
                    int Style_Index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync\\", "LedStyle_TridentX2");
                    if (Style_Index > -1 && Style_Index < MainData.List_PartItem[0].Style.Count)
                    {
                        // While LEDEffect is false, part 0 is first detached from sync on the UI
                        // thread, then the profile is saved and the flag is set. Later events with
                        // the flag true skip this block.
                        if (MainData.List_PartItem[0].LEDEffect == false)
                        {
                            // Single level, no need to backup

                            bool bWait = true;
                            // BeginInvoke only queues the lambda on the UI thread and returns at
                            // once. The captured bWait local is the only signal that the queued
                            // work has run.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // SetAnimation is wrapped so that a failure there still lets the
                                // checkbox change, the list change and the bWait reset run.
                                try
                                {
                                    this.SetAnimation();
                                }
                                catch
                                {
                                }
                                List<int> list = new List<int>();
                                // Stack button 0 is used for part 0, and its sync checkbox is
                                // cleared before the lists change.
                                StackButtonArray[0].SyncCheck.IsChecked = false;
                                list.Add(0);
                                // ChangeAllLists receives the one-entry list {0} together with -1.
                                ChangeAllLists(list, -1);
                                bWait = false;
                            }));

                            // Polls every 5 ms until the queued UI work clears bWait. Without this
                            // wait, SaveProfile and the LEDEffect update could run before the UI
                            // thread has made its changes.
                            while (bWait)
                            {
                                System.Threading.Thread.Sleep(5);
                            }
                            SaveProfile("ML3.cfg", false);
                            // The flag is set only after the save, so a second event reaching this
                            // point skips the detach and save entirely.
                            MainData.List_PartItem[0].LEDEffect = true;
                        }
                        // This second UI batch is not waited for, so it may run after the
                        // StyleSelectIndex and registry writes below.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The combo box follows the new style only when the part on screen
                            // carries one of the two tag names. The palette refresh below runs
                            // regardless of the tag.
                            if (CurrentPartTag.IndexOf("Trident X2") > -1 || CurrentPartTag.IndexOf("Aegis Ti5") > -1)
                            {
                                this.ComboBox_Style.SelectedIndex = Style_Index;
                            }
                            if (this.ColorPalette.Image_ColorPalette.IsEnabled)
                            {
                                // The R, G and B boxes take entries 0, 1 and 2 of part 0's
                                // RGBValue. IsTextChangeEvent is true only for the span of these
                                // three writes.
                                IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[0].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[0].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[0].RGBValue[2].ToString();
                                IsTextChangeEvent = false;
                            }
                        }));
                        // Stored on the watcher thread, possibly before the queued combo-box
                        // update above has run.
                        MainData.List_PartItem[0].StyleSelectIndex = Style_Index;
                        MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                        // Passes part 0's MainDevice and Index, with the value 3, to
                        // SetSubSyncStatus.
                        MainData.SetSubSyncStatus(MainData.List_PartItem[0].MainDevice, 3, MainData.List_PartItem[0].Index);

                    }
                    // Inside the Apply branch, Apply is set to 2 whether or not the style index
                    // passed its check.
                    MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                }
                // Apply is written as 2 on every event that gets this far, including events where
                // it was not 1. Another style apply then needs the value set back to 1.
                MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                // Writes the full exception text, prefixed with the handler name, to the error
                // log.
                MainData.LogMessage.WriteErrLog("-TridentX2EventWatcher_EventArrived error : " + ex.ToString());
            }
            #endregion
        }
        //Event : VisionXEventWatcher_EventArrived
        //Value : Apply
        internal void VisionXEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            #region VisionX
            // This handler reads Apply once into iApply and branches on it. A value of 1 sets part
            // 0's own style, 2 returns, and 3 moves the sync group that holds part 0.
            try
            {
                int iApply = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_VisionX\\MysticLightSync\\", "Apply");
                if (iApply == 1)
                {
                    int Style_Index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_VisionX\\MysticLightSync\\", "LedStyle_VisionX");
                    // In the branch for 1, the index is bounded by part 0's Style list, as in the
                    // first handler.
                    if (Style_Index > -1 && Style_Index < MainData.List_PartItem[0].Style.Count)
                    {
                        // This is the same detach-and-save step as in the first handler, but
                        // without the SetAnimation call.
                        if (MainData.List_PartItem[0].LEDEffect == false)
                        {
                            bool bWait = true;
                            // Single level, no need to backup
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                List<int> list = new List<int>();
                                StackButtonArray[0].SyncCheck.IsChecked = false;
                                list.Add(0);
                                this.ChangeAllLists(list, -1);
                                bWait = false;
                            }));

                            // Blocks until the queued work clears bWait, so the save below follows
                            // the list change.
                            while (bWait)
                            {
                                System.Threading.Thread.Sleep(5);
                            }
                            SaveProfile("ML3.cfg", false);
                            MainData.List_PartItem[0].LEDEffect = true;
                        }
                        // The style index goes into both DataCenter.CurrentStyleIndex and part 0's
                        // StyleSelectIndex before profileFunction saves the profile at
                        // CurrentProfileIndex, so that save already sees the new index.
                        DataCenter.CurrentStyleIndex = Style_Index;
                        MainData.List_PartItem[0].StyleSelectIndex = Style_Index;
                        profileFunction.SaveProfile( CurrentProfileIndex , false);
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Panel_B921 reloads only when the current part tag contains that
                            // model string. bModified_PerKey is cleared for every tag.
                            if (CurrentPartTag.Contains("MEG Z890 Vision X AI 2nd"))
                            {
                                Panel_B921.UI_Loaded_byCancel();
                            }
                            DataCenter.bModified_PerKey = false;
                        }));
                        MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                        MainData.SetSubSyncStatus(MainData.List_PartItem[0].MainDevice, 3, MainData.List_PartItem[0].Index);
                    }
                    // PerKey_AllSync is set to "0" whenever Apply was 1, even when the style index
                    // failed its bound check.
                    MainData.SetRegKey("LED", "PerKey_AllSync", "0", RegistryValueKind.String);
                    // This handler resets Apply to 0 rather than 2.
                    MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_VisionX\\MysticLightSync\\", "Apply", 0, RegistryValueKind.DWord);
                }
                else if (iApply == 2)
                {
                    // Returning here skips the reset at the end of the try, so an Apply of 2 stays
                    // in place.
                    return;
                }
                else if (iApply == 3)
                {
                    // In the branch for 3, the index comes from LedStyle_AllSync and is bounded by
                    // list_All.Count, the number of sync groups, not by a part's Style list.
                    int Style_Index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_VisionX\\MysticLightSync\\", "LedStyle_AllSync");
                    if (Style_Index > -1 && Style_Index < list_All.Count)
                    {
                        bool ContantPart_0 = false;
                        // Moves the whole group that contains part 0 into the chosen style's slot.
                        // The target is cleared, the found group is copied into it, and the source
                        // is emptied. The loop stops at the first match, so only one group moves.
                        // If the source is the target itself, it is left as it is.
                        foreach (List<int> item in list_All)
                        {
                            for (int j = 0; j < item.Count; j++)
                            {
                                if (item[j] == 0)
                                {
                                    if (!ReferenceEquals(item, list_All[Style_Index]))
                                    {
                                        list_All[Style_Index].Clear();
                                        foreach (int item_part in item)
                                        {
                                            list_All[Style_Index].Add(item_part);
                                        }
                                        item.Clear();
                                    }
                                    ContantPart_0 = true;
                                    break;
                                }
                            }
                            if (ContantPart_0)
                                break;
                        }

                        // Both the main profile and the device profile are saved. This also
                        // happens when no group contains part 0, in which case list_All is
                        // unchanged.
                        SaveProfile("ML3.cfg", false);
                        SaveProfile_Device();
                        // The field and its registry copy first take the raw style index. The
                        // queued block below may then replace both with a remapped value.
                        CurrentAllSyncStyleIndex = Style_Index;
                        MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), RegistryValueKind.String);
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The remap runs only when the current part tag contains AllSync.
                            // Otherwise the raw index stays in place.
                            if (CurrentPartTag.Contains("AllSync"))
                            {
                                // Raw indexes map to positions as follows: 0 to 0, 1 to 1, 10 to
                                // 2, 8 to 3, 11 to 4, 9 to 5 and 2 to 6. For Style_Index 10, the
                                // field and registry read 10 after the writes above, then 2 once
                                // this block runs. An index outside these seven keeps its raw
                                // value, though Panel_Sync still reloads.
                                switch (Style_Index)
                                {
                                    case 0:
                                        CurrentAllSyncStyleIndex = 0;
                                        break;
                                    case 1:
                                        CurrentAllSyncStyleIndex = 1;
                                        break;
                                    case 10:
                                        CurrentAllSyncStyleIndex = 2;
                                        break;
                                    case 8:
                                        CurrentAllSyncStyleIndex = 3;
                                        break;
                                    case 11:
                                        CurrentAllSyncStyleIndex = 4;
                                        break;
                                    case 9:
                                        CurrentAllSyncStyleIndex = 5;
                                        break;
                                    case 2:
                                        CurrentAllSyncStyleIndex = 6;
                                        break;
                                }
                                // Panel_Sync reloads after the field is set, and the registry copy
                                // is then rewritten with the remapped value.
                                Panel_Sync.UI_Loaded();
                                MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), RegistryValueKind.String);
                            }
                        }));
                    }
                }
                // Reached after branch 1, branch 3 and any unhandled Apply value, but not after 2.
                // It leaves Apply at 0.
                MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG_VisionX\\MysticLightSync\\", "Apply", 0, RegistryValueKind.DWord);
            }
            catch (Exception e1)
            {
                MainData.LogMessage.WriteErrLog("-VisionXEventWatcher_EventArrived error : " + e1.ToString());
            }
            #endregion
        }
        //Event : MEG38_OLEDBTNEventWatcher_EventArrived
        //Value : Apply + Sync + StyleIndex
        internal void MEG38_OLEDBTNEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            #region MEG38_OLED
            // Exceptions in this handler are caught and dropped without a log entry.
            try
            {
                int iApply = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "Apply");
                // Only an Apply of 1 acts. Sync then chooses between a single-device style for 0
                // and a sync-group move for 1. Any other Sync value only resets Apply.
                if (iApply == 1)
                {
                    int iSync = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "Sync");
                    switch (iSync)
                    {
                        case 0:
                            {
                                // Case 0 targets the part whose MainDevice equals the fixed device
                                // string rather than part 0. FindIndex returns -1 when no part
                                // matches.
                                int Style_Index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "StyleIndex");
                                int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136");
                                // Both the found part and the style index must be in range before
                                // anything changes. Otherwise the case falls through to the Apply
                                // reset.
                                if (ItemIndex > -1 && ItemIndex < MainData.List_PartItem.Count
                                    && Style_Index > -1 && Style_Index < MainData.List_PartItem[ItemIndex].Style.Count)
                                {
                                    // The detach-and-save step from the first handler, here
                                    // applied to the part at ItemIndex.
                                    if (MainData.List_PartItem[ItemIndex].LEDEffect == false)
                                    {
                                        bool bWait = true;
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            try
                                            {
                                                this.SetAnimation();
                                            }
                                            catch
                                            {
                                            }
                                            List<int> list = new List<int>();
                                            // Stack buttons are matched on the third '|' field of
                                            // their tag, compared as text with ItemIndex. For
                                            // ItemIndex 4, a tag "a|b|4" matches. The first match
                                            // is unchecked and the search stops. If no button
                                            // matches, no checkbox changes, but the list update
                                            // still runs.
                                            for (int i = 0; i < StackButtonArray.Length; i++)
                                            {
                                                if (StackButtonArray[i] != null && StackButtonArray[i].stack_button.Tag.ToString().Split('|')[2] == ItemIndex.ToString())
                                                {
                                                    StackButtonArray[i].SyncCheck.IsChecked = false;
                                                    break;
                                                }
                                            }
                                            list.Add(ItemIndex);
                                            this.ChangeAllLists(list, -1);
                                            bWait = false;
                                        }));
                                        // Blocks until the queued work clears bWait, so the save
                                        // and the LEDEffect flag come after the list change.
                                        while (bWait)
                                        {
                                            System.Threading.Thread.Sleep(5);
                                        }
                                        SaveProfile("ML3.cfg", false);
                                        MainData.List_PartItem[ItemIndex].LEDEffect = true;
                                    }
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // Both the combo box and the palette update only when the
                                        // current part tag contains the device string, unlike the
                                        // first handler, where the palette updates for any tag.
                                        if (CurrentPartTag.IndexOf("VID_1038&PID_1136") > -1)
                                        {
                                            this.ComboBox_Style.SelectedIndex = Style_Index;
                                            if (this.ColorPalette.Image_ColorPalette.IsEnabled)
                                            {
                                                IsTextChangeEvent = true;
                                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[ItemIndex].RGBValue[0].ToString();
                                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[ItemIndex].RGBValue[1].ToString();
                                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[ItemIndex].RGBValue[2].ToString();
                                                IsTextChangeEvent = false;
                                            }
                                        }
                                    }));
                                    // Set on the watcher thread, independently of whether the
                                    // queued UI block has run yet.
                                    MainData.List_PartItem[ItemIndex].StyleSelectIndex = Style_Index;
                                    MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                                    MainData.SetSubSyncStatus(MainData.List_PartItem[ItemIndex].MainDevice, 3, MainData.List_PartItem[ItemIndex].Index);
                                }
                            }
                            break;
                        case 1:
                            {
                                // Case 1 reads the same StyleIndex value, but bounds it by
                                // list_All.Count and moves a sync group instead of setting a part
                                // style.
                                int Style_Index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "StyleIndex");
                                if (Style_Index > -1 && Style_Index < list_All.Count)
                                {
                                    bool ContantPart_0 = false;
                                    // The group search keys on ItemIndex rather than 0. If the
                                    // device is absent, the move is skipped, but the save, index
                                    // update and combo-box change below still run.
                                    int ItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136");
                                    if (ItemIndex > -1 && ItemIndex < MainData.List_PartItem.Count)
                                    {
                                        foreach (List<int> item in list_All)
                                        {
                                            for (int j = 0; j < item.Count; j++)
                                            {
                                                // Example: with list_All as [[3], [4, 2], []],
                                                // ItemIndex 4 and Style_Index 2, the empty target
                                                // gets 4 and 2 and the source is emptied, giving
                                                // [[3], [], [4, 2]]. With Style_Index 1, the group
                                                // already is the target and nothing moves.
                                                if (item[j] == ItemIndex)
                                                {
                                                    if (!ReferenceEquals(item, list_All[Style_Index]))
                                                    {
                                                        // 删除所有目标列表中的关联
                                                        list_All[Style_Index].Clear();
                                                        // 将发现的关联 copy 至目标列表中
                                                        foreach (int item_part in item)
                                                        {
                                                            list_All[Style_Index].Add(item_part);
                                                        }
                                                        item.Clear();
                                                    }
                                                    // 指示已经找到 item index
                                                    ContantPart_0 = true;
                                                    break;
                                                }
                                            }
                                            if (ContantPart_0)
                                                break;

                                        }
                                    }

                                    // The save and the new CurrentAllSyncStyleIndex happen on the
                                    // watcher thread before the combo box is updated on the UI
                                    // thread.
                                    SaveProfile("ML3.cfg", false);
                                    CurrentAllSyncStyleIndex = Style_Index;
                                    MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), RegistryValueKind.String);
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // The combo box takes the raw index, with no remap and no
                                        // check of the current part tag.
                                        ComboBox_Style.SelectedIndex = Style_Index;
                                    }));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    // Apply becomes 2 for any Sync value, including values neither case handles.
                    MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                }
            }
            catch
            {
            }
            #endregion
        }
        //Event : SIO5567D_BTNEventWatcher_EventArrived
        //Value : Apply + LedStyle_AllSync + LedStyle_Trident_S
        internal void SIO5567D_BTNEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            #region SIO5567D_GKey
            // As in the previous handler, exceptions are swallowed without logging.
            try
            {
                int iApply = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\G Key Controller\\MysticLightSync\\", "Apply");
                if (iApply == 1)
                {
                    // With Apply 1, IsAllSync chooses the path. A value of 1 moves the group
                    // holding part 0 to LedStyle_AllSync, 2 sets part 0's own style from the style
                    // value read in that case, and anything else only resets Apply.
                    int iIsAllSync = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\G Key Controller\\MysticLightSync\\", "IsAllSync");
                    switch (iIsAllSync)
                    {
                        case 1:
                            {
                                int Style_Index1 = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\G Key Controller\\MysticLightSync\\", "LedStyle_AllSync");
                                // Bounded by list_All.Count, the number of sync groups. The search
                                // below keys on part 0, as in the third branch of the second
                                // handler.
                                if (Style_Index1 > -1 && Style_Index1 < list_All.Count)
                                {
                                    bool ContantPart_0 = false;
                                    foreach (List<int> item in list_All)
                                    {
                                        for (int j = 0; j < item.Count; j++)
                                        {
                                            if (item[j] == 0)
                                            {
                                                if (!ReferenceEquals(item, list_All[Style_Index1]))
                                                {
                                                    // 删除所有目标列表中的关联
                                                    list_All[Style_Index1].Clear();
                                                    // 将发现的关联 copy 至目标列表中
                                                    foreach (int item_part in item)
                                                    {
                                                        list_All[Style_Index1].Add(item_part);
                                                    }
                                                    item.Clear();
                                                }
                                                // 指示已经找到 item index
                                                ContantPart_0 = true;
                                                break;
                                            }
                                        }
                                        if (ContantPart_0)
                                            break;

                                    }

                                    // The profile is saved even when no group held part 0 and
                                    // list_All is unchanged.
                                    SaveProfile("ML3.cfg", false);
                                    CurrentAllSyncStyleIndex = Style_Index1;
                                    MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), RegistryValueKind.String);
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // The raw index goes to the combo box on the UI thread,
                                        // with no remap and no tag check.
                                        ComboBox_Style.SelectedIndex = Style_Index1;
                                    }));
                                }
                            }
                            break;
                        case 2:
                            {
                                int Style_Index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\G Key Controller\\MysticLightSync\\", "LedStyle_Trident_S");
                                // Validated against part 0's Style list, as in the first handler.
                                if (Style_Index > -1 && Style_Index < MainData.List_PartItem[0].Style.Count)
                                {
                                    // Part 0 is detached and saved only once, while its LEDEffect
                                    // is still false.
                                    if (MainData.List_PartItem[0].LEDEffect == false)
                                    {
                                        bool bWait = true;
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            try
                                            {
                                                this.SetAnimation();
                                            }
                                            catch
                                            {
                                            }
                                            List<int> list = new List<int>();
                                            StackButtonArray[0].SyncCheck.IsChecked = false;
                                            list.Add(0);
                                            this.ChangeAllLists(list, -1);
                                            bWait = false;
                                        }));
                                        // Blocks until the queued UI work has cleared bWait, so
                                        // the save follows the list change.
                                        while (bWait)
                                        {
                                            System.Threading.Thread.Sleep(5);
                                        }
                                        SaveProfile("ML3.cfg", false);
                                        MainData.List_PartItem[0].LEDEffect = true;
                                    }
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // The combo box follows only when the current part tag
                                        // contains that model string. The palette refresh below
                                        // does not depend on the tag.
                                        if (CurrentPartTag.IndexOf("Trident S") > -1)
                                        {
                                            this.ComboBox_Style.SelectedIndex = Style_Index;
                                        }
                                        if (this.ColorPalette.Image_ColorPalette.IsEnabled)
                                        {
                                            IsTextChangeEvent = true;
                                            this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[0].RGBValue[0].ToString();
                                            this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[0].RGBValue[1].ToString();
                                            this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[0].RGBValue[2].ToString();
                                            IsTextChangeEvent = false;
                                        }
                                    }));
                                    // The index, the UI-apply flag and the sub-sync status are
                                    // written whether or not the queued UI block has run.
                                    MainData.List_PartItem[0].StyleSelectIndex = Style_Index;
                                    MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                                    MainData.SetSubSyncStatus(MainData.List_PartItem[0].MainDevice, 3, MainData.List_PartItem[0].Index);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    // Apply becomes 2 for every IsAllSync value, handled or not.
                    MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\MSI\\MSI Center\\Component\\Gaming Gear\\G Key Controller\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                }
            }
            catch
            {
            }
            #endregion
        }
        //Event : Reg_ML_Keeper_CMD_Apply_EventWatcher_EventArrived
        //Value : ML_Keeper_CMD + ML_Keeper_CMD_Apply
        internal void Reg_ML_Keeper_CMD_Apply_EventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Acts only when ML_Keeper_CMD_Apply is 1 and ML_Keeper_CMD holds exactly this
                // command string. Either value on its own does nothing.
                if (Class_Registry.GetKeyIntValue(DataCenter.Path_Reg_ML_LED, "ML_Keeper_CMD_Apply") == 1
                    && Class_Registry.GetKeyValue(DataCenter.Path_Reg_ML_LED, "ML_Keeper_CMD") == "CMD_AI_Artist_Set_NB_KB_Styles")
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Runs on the UI thread and keys on the MainDevice of the part at
                        // CurrentPartIndex. That index is read when the queued work runs, not when
                        // the event arrived.
                        switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                        {
                            // These eight devices only close the per-key view through the cancel
                            // button's click handler, which is passed the button itself as sender
                            // and null event args.
                            case "VID_1462&PID_1565":
                            case "VID_0DB0&PID_1605":
                            case "VID_1462&PID_1601":
                            case "VID_0DB0&PID_1801":
                            case "VID_0DB0&PID_1602":
                            case "VID_1462&PID_1603":
                            case "VID_0DB0&PID_1607":
                            case "VID_0DB0&PID_2654":
                                // 关闭 per key UI, 重新加载灯效
                                PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                                break;
                            // These four devices first cancel the key effect on
                            // Multimedia.Device_4Zone, then close the per-key view the same way.
                            case "VID_0DB0&PID_2633":
                            case "VID_0DB0&PID_1604":
                            case "VID_0DB0&PID_1606":
                            case "VID_0DB0&PID_1608":
                                Multimedia.Device_4Zone.KeyEffect_Cancel();
                                PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                                break;
                            // For any other device, the UI is left as it is.
                            default:
                                break;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                // The stack frame gives a file name only when debug symbols are present. Otherwise
                // Path.GetFileName receives null and the log line starts with just a space and the
                // method name.
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        //Event : RegEvent_GM31WDisplayOnEventWatcher_EventArrived
        //Value : GM31W_PowerSave + GM31WSetLED
        internal void RegEvent_GM31WDisplayOnEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // The PowerSave value is compared as text: "True" shows the popup, "False" hides
                // it, and any other value changes nothing.
                if (MainData.GetRegKey("LED", "GM31W_PowerSave") == "True")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // One message control is shared through MainData. It is created on first
                        // use, and later events and the other power-save handlers reuse it.
                        if (MainData.Mouse_PowerSave_Message == null)
                        {
                            MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                        }
                        // TryFindResource returns null for a missing key, and the as cast gives
                        // null for a non-string resource, so the text may be set to null.
                        MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = this.TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                        // The canvas is cleared before the add, so a repeated "True" event does
                        // not add the shared control twice. WPF throws when an element that
                        // already has a parent is added again.
                        Canvas_Message_Style2.Children.Clear();
                        Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                        grid_Message_Style2.Visibility = Visibility.Visible;
                        // The main UI is told to show its mask together with the popup grid.
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM31W PopWindows Open");
                    // GM31WSetLED is written "False" while the popup is shown and "True" once it
                    // is hidden.
                    MainData.SetRegKey("LED", "GM31WSetLED", "False", RegistryValueKind.String);
                    // Set on the watcher thread right away, possibly before the queued UI work has
                    // run.
                    bMouseHotkey_F22_PopWindows = true;

                }
                else if (MainData.GetRegKey("LED", "GM31W_PowerSave") == "False")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The hide command is sent only if the popup grid was visible, so a
                        // "False" event with no popup open sends nothing to the main UI.
                        if (grid_Message_Style2.Visibility == Visibility.Visible)
                        {
                            grid_Message_Style2.Visibility = Visibility.Collapsed;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                    }));
                    bMouseHotkey_F22_PopWindows = false;
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM31W PopWindows close");
                    MainData.SetRegKey("LED", "GM31WSetLED", "True", RegistryValueKind.String);
                }
            }
            catch
            {
            }
        }
        //Event : RegEvent_GM51WDisplayOnEventWatcher_EventArrived
        //Value : GM51W_PowerSave + GM51WSetLED
        internal void RegEvent_GM51WDisplayOnEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Same steps as the handler above, using this model's PowerSave and SetLED values.
                if (MainData.GetRegKey("LED", "GM51W_PowerSave") == "True")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (MainData.Mouse_PowerSave_Message == null)
                        {
                            MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                        }
                        MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = this.TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                        Canvas_Message_Style2.Children.Clear();
                        Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                        grid_Message_Style2.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM51W PopWindows Open");
                    MainData.SetRegKey("LED", "GM51WSetLED", "False", RegistryValueKind.String);
                    // Shares bMouseHotkey_F22_PopWindows with the other power-save handlers, so
                    // the last event from any of them decides its value.
                    bMouseHotkey_F22_PopWindows = true;

                }
                else if (MainData.GetRegKey("LED", "GM51W_PowerSave") == "False")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (grid_Message_Style2.Visibility == Visibility.Visible)
                        {
                            grid_Message_Style2.Visibility = Visibility.Collapsed;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                    }));
                    bMouseHotkey_F22_PopWindows = false;
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM51W PopWindows close");
                    MainData.SetRegKey("LED", "GM51WSetLED", "True", RegistryValueKind.String);
                }
            }
            catch
            {
            }
        }
        //Event : RegEvent_VERSA300EliteDisplayOnEventWatcher_EventArrived
        //Value : VERSA300Elite_PowerSave + VERSA300EliteSetLED
        internal void RegEvent_VERSA300EliteDisplayOnEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Same steps again, using this model's own PowerSave and SetLED value names.
                // Values other than "True" and "False" are ignored.
                if (MainData.GetRegKey("LED", "VERSA300Elite_PowerSave") == "True")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (MainData.Mouse_PowerSave_Message == null)
                        {
                            MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                        }
                        MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = this.TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                        Canvas_Message_Style2.Children.Clear();
                        Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                        grid_Message_Style2.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM51W PopWindows Open");
                    MainData.SetRegKey("LED", "VERSA300EliteSetLED", "False", RegistryValueKind.String);
                    bMouseHotkey_F22_PopWindows = true;

                }
                else if (MainData.GetRegKey("LED", "VERSA300Elite_PowerSave") == "False")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (grid_Message_Style2.Visibility == Visibility.Visible)
                        {
                            grid_Message_Style2.Visibility = Visibility.Collapsed;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                    }));
                    bMouseHotkey_F22_PopWindows = false;
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM51W PopWindows close");
                    MainData.SetRegKey("LED", "VERSA300EliteSetLED", "True", RegistryValueKind.String);
                }
            }
            catch
            {
            }
        }
        internal void RegEvent_VERSAPRODisplayOnEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // The value name is built from Class_VERSA_PRO_WIRELESS.MKTName plus "_PowerSave".
                // For an MKTName of "X", it reads X_PowerSave.
                if (MainData.GetRegKey("LED", Class_VERSA_PRO_WIRELESS.MKTName + "_PowerSave") == "True")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (MainData.Mouse_PowerSave_Message == null)
                        {
                            MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                        }
                        MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = this.TryFindResource("ML_StringLabelF22ErrorMessage") as string;
                        Canvas_Message_Style2.Children.Clear();
                        Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                        grid_Message_Style2.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM51W PopWindows Open");
                    MainData.SetRegKey("LED", "VERSA300EliteSetLED", "False", RegistryValueKind.String);
                    bMouseHotkey_F22_PopWindows = true;

                }
                else
                {
                    // This branch is a plain else, so any value other than "True" hides the popup
                    // and clears the shared flag.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (grid_Message_Style2.Visibility == Visibility.Visible)
                        {
                            grid_Message_Style2.Visibility = Visibility.Collapsed;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                    }));
                    bMouseHotkey_F22_PopWindows = false;
                    MainData.LogMessage.WriteErrLog("-DisplayOn " + Class_VERSA_PRO_WIRELESS.MKTName + " PopWindows close");
                    // The close path writes the value named by MKTName plus "_SetLED".
                    MainData.SetRegKey("LED", Class_VERSA_PRO_WIRELESS.MKTName + "_SetLED", "True", RegistryValueKind.String);
                }
            }
            catch
            {
            }
        }
        internal void RegEvent_AIControlWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
        }
        #endregion
    }
}
