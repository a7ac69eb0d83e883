/*
 * Handles the Discard choice of the unsaved-changes prompt by checking the pending-action flags in
 * a fixed order (exit, close, other feature, profile switch, All Sync, device button, port) and
 * acting only on the first one that is set. For the current device it rolls back the edited
 * lighting. Some devices get their own cancel call; others have their modified state cleared and a
 * panel reloaded. NUC126_MB800 parts also have their CPU temperature color and threshold values
 * copied into cached fields and the "LED" registry key. It then closes the prompt with
 * ShowPopWindow_LeavePage(false) and, usually after a short delay, queues work on the WPF
 * dispatcher. That work clears the pending flag, unlocks the main UI through
 * DataCenter.Transfer_ToUI and resumes the action the user had asked for. The flags, the _Catch
 * fields and CurrentProfileIndex are shared with the rest of MainWindow, so their values at click
 * time decide the whole path.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CommonAPI;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Threading.Tasks;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using static UC_Mystic_Light.DataCenter;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Neither sender nor e is read. Each branch depends on a flag that was set before the
        /// prompt was shown, and the first branch whose flag is true runs. If no flag is set, the
        /// handler does nothing at all.
        /// </summary>
        private void Button_PerKey_PopMessage_IsSaveValue_Discard_Click(object sender, RoutedEventArgs e)
        {
            // Exit branch: rolls back the current part and closes the prompt. After a 100 ms delay
            // it reselects the profile button, clears bModified_PerKey_Exit and sends the ML and
            // exit unlock commands. It returns right after scheduling, so the later flags are
            // never examined.
            if (bModified_PerKey_Exit)
            {
                // The device is chosen by the MainDevice string of the List_PartItem entry at
                // MainData.main_window.CurrentPartIndex. That index must lie inside the list, or
                // the indexer throws before any rollback happens.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    // These four device IDs share one rollback. The four-zone key effect is
                    // cancelled through Multimedia.Device_4Zone first, and then the per-key Cancel
                    // handler runs as if its button had been pressed, with null event args.
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                        Multimedia.Device_4Zone.KeyEffect_Cancel();
                        PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                        break;

                    // For this ID the rollback belongs to the shared normal-device panel. When
                    // MainData.Panel_NormalDevice is null no rollback runs, but the prompt is
                    // still closed and the UI unlocked further down.
                    case "VID_0DB0&PID_1F1E":
                        if (MainData.Panel_NormalDevice != null)
                            MainData.Panel_NormalDevice.Button_Cancel_Click(MainData.Panel_NormalDevice.Button_Cancel, null);
                        break;

                    default:
                        // The default path picks a rollback by the first element of Chipest
                        // (NUC126_MB800, ITE10 or NV5), and then by ItemType "T16". Any other part
                        // falls back to the per-key Cancel handler. Chipest must hold at least one
                        // element, or the [0] index throws.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            // bButton_Cancel_Click is true only for the next three assignments. It
                            // is false again before any registry write or panel reload, so only
                            // code reached while Apply and Cancel are disabled and
                            // bModified_PerKey is cleared can see it set.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            // Each of the three current color rows is tested against its cached
                            // row. If any test finds a difference, all nine values are copied into
                            // the cache and the cache is written to the registry.
                            if ((Array_CPUTempMultiColorValue[0] != Array_CPUTempMultiColorValue_Catch[0]) ||
                                (Array_CPUTempMultiColorValue[1] != Array_CPUTempMultiColorValue_Catch[1]) ||
                                (Array_CPUTempMultiColorValue[2] != Array_CPUTempMultiColorValue_Catch[2]))
                            {
                                // The copy goes element by element, so each cached row keeps its
                                // own array object and only its contents change.
                                Array_CPUTempMultiColorValue_Catch[0][0] = Array_CPUTempMultiColorValue[0][0];
                                Array_CPUTempMultiColorValue_Catch[0][1] = Array_CPUTempMultiColorValue[0][1];
                                Array_CPUTempMultiColorValue_Catch[0][2] = Array_CPUTempMultiColorValue[0][2];

                                Array_CPUTempMultiColorValue_Catch[1][0] = Array_CPUTempMultiColorValue[1][0];
                                Array_CPUTempMultiColorValue_Catch[1][1] = Array_CPUTempMultiColorValue[1][1];
                                Array_CPUTempMultiColorValue_Catch[1][2] = Array_CPUTempMultiColorValue[1][2];

                                Array_CPUTempMultiColorValue_Catch[2][0] = Array_CPUTempMultiColorValue[2][0];
                                Array_CPUTempMultiColorValue_Catch[2][1] = Array_CPUTempMultiColorValue[2][1];
                                Array_CPUTempMultiColorValue_Catch[2][2] = Array_CPUTempMultiColorValue[2][2];

                                // Builds a comma list from the first three values of each cached
                                // row, ending with a trailing comma. For example, rows {1,2,3},
                                // {4,5,6} and {7,8,9} give "1,2,3,4,5,6,7,8,9,". The loop runs
                                // over Catch.Length rows, while the copy above fills only three.
                                string StrColorChanged = "";
                                for (int i = 0; i < Array_CPUTempMultiColorValue_Catch.Length; i++)
                                {
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][0].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][1].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][2].ToString() + ",";
                                }

                                // Saved as a string value named MultiColorsMB_CPUTemp under the
                                // "LED" key through MainData.SetRegKey.
                                MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", StrColorChanged, RegistryValueKind.String);
                            }
                            // The three MB thresholds are handled as a group. A single differing
                            // value updates all three cached fields and rewrites all three
                            // registry values, each as the ToString text of its field.
                            if ((iMB_CPUTemp0 != iMB_CPUTemp0_Catch) ||
                                (iMB_CPUTemp1 != iMB_CPUTemp1_Catch) ||
                                (iMB_CPUTemp2 != iMB_CPUTemp2_Catch))
                            {
                                iMB_CPUTemp0_Catch = iMB_CPUTemp0;
                                iMB_CPUTemp1_Catch = iMB_CPUTemp1;
                                iMB_CPUTemp2_Catch = iMB_CPUTemp2;

                                MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString(), RegistryValueKind.String);
                            }

                            // The four JARGB V2 info values are restored from the copies saved for
                            // each profile. For CurrentProfileIndex 2 the first source name is
                            // MB_JARGB_V2_Info1_2. A null or empty copy is skipped, so that active
                            // value stays as it was.
                            string strValue;

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", strValue, RegistryValueKind.String);

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", strValue, RegistryValueKind.String);

                            // The panel to reload is chosen by the ShowName of the entry at
                            // CurrentPart_DeviceIndex, which is a different index from the
                            // CurrentPartIndex used for the chipset test. Any name other than the
                            // two listed reloads Panel_MB_800. The reload comes after the registry
                            // writes, so any registry read it makes sees the restored values.
                            if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                                Panel_B921.UI_Loaded_byCancel();
                            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                                Panel_B944.UI_Loaded_byCancel();
                            else
                                Panel_MB_800.UI_Loaded_byCancel();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                        {
                            // ITE10 parts get the same flag and button reset, then Panel_NV5000
                            // reloads through UI_Loaded. No registry values are written on this
                            // path.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_NV5000.UI_Loaded();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                        {
                            // NV5 parts get the same reset, then Panel_NV5000_GPIO_White reloads.
                            // No registry writes happen here either.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_NV5000_GPIO_White.UI_Loaded();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                        {
                            // ItemType "T16" is tested only when the first chipset is none of the
                            // three above, and it reloads Panel_PSU.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_PSU.UI_Loaded();
                        }
                        else
                            PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                        break;
                }

                // The prompt is closed before the delayed unlock is scheduled, so it is already
                // gone during the wait.
                ShowPopWindow_LeavePage(false);
                // Task.Factory.StartNew runs the wait on a thread-pool thread, so the click
                // handler returns at once. The UI changes are queued back to
                // Application.Current.Dispatcher because WPF controls may only be touched on the
                // thread that owns them.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The 100 ms pause holds the queued UI work until after the handler has
                        // returned. The empty catch covers only the sleep and the queuing. An
                        // exception thrown later, when the delegate runs on the dispatcher, is not
                        // caught here.
                        Thread.Sleep(100);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Checks the radio button in StackPanel_ProfileLine whose Uid equals
                            // CurrentProfileIndex as text, for example Uid "3" for index 3. If no
                            // Uid matches, no button changes.
                            foreach (RadioButton rad in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                            {
                                if (rad.Uid == CurrentProfileIndex.ToString())
                                    rad.IsChecked = true;
                            }
                            // The exit flag is cleared only now, on the dispatcher, so it stays
                            // true for the whole delay.
                            bModified_PerKey_Exit = false;
                            // Two unlock commands go to "MainUI": the ML unlock sent by every
                            // branch that unlocks, and the unlock tied to the exit action.
                            DataCenter.Transfer_ToUI("MainUI", CMD_MysticLight_UnLockUI_ML);
                            DataCenter.Transfer_ToUI("MainUI", CMD_MysticLight_UnLockUI_Exit);
                        }));
                    }
                    catch
                    {
                    }
                });
                // Returning here keeps any other flag that is also set from being handled on this
                // click.
                return;
            }
            else if (bModified_PerKey_Close)
            {
                // Close branch: unlike the exit branch, CurrentProfileIndex is first updated
                // through UpdateCurrentProfileIndexWhenNonInit(true). The registry copies and the
                // radio selection below therefore use the index as it stands after that call.
                UpdateCurrentProfileIndexWhenNonInit(true);

                // Same device dispatch as the exit branch, keyed by the MainDevice of the entry at
                // CurrentPartIndex.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                        // For the four-zone IDs the key effect is cancelled before the per-key
                        // Cancel handler runs.
                        Multimedia.Device_4Zone.KeyEffect_Cancel();
                        PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                        break;

                    case "VID_0DB0&PID_1F1E":
                        // A null normal-device panel again skips only the rollback, not the prompt
                        // close and unlock that follow.
                        if (MainData.Panel_NormalDevice != null)
                            MainData.Panel_NormalDevice.Button_Cancel_Click(MainData.Panel_NormalDevice.Button_Cancel, null);
                        break;

                    default:
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            // Same short window as before: bButton_Cancel_Click is true only while
                            // the buttons are disabled and bModified_PerKey is cleared.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            // The color rows are synced into the cache and saved, as in the exit
                            // branch.
                            if ((Array_CPUTempMultiColorValue[0] != Array_CPUTempMultiColorValue_Catch[0]) ||
                                (Array_CPUTempMultiColorValue[1] != Array_CPUTempMultiColorValue_Catch[1]) ||
                                (Array_CPUTempMultiColorValue[2] != Array_CPUTempMultiColorValue_Catch[2]))
                            {
                                Array_CPUTempMultiColorValue_Catch[0][0] = Array_CPUTempMultiColorValue[0][0];
                                Array_CPUTempMultiColorValue_Catch[0][1] = Array_CPUTempMultiColorValue[0][1];
                                Array_CPUTempMultiColorValue_Catch[0][2] = Array_CPUTempMultiColorValue[0][2];

                                Array_CPUTempMultiColorValue_Catch[1][0] = Array_CPUTempMultiColorValue[1][0];
                                Array_CPUTempMultiColorValue_Catch[1][1] = Array_CPUTempMultiColorValue[1][1];
                                Array_CPUTempMultiColorValue_Catch[1][2] = Array_CPUTempMultiColorValue[1][2];

                                Array_CPUTempMultiColorValue_Catch[2][0] = Array_CPUTempMultiColorValue[2][0];
                                Array_CPUTempMultiColorValue_Catch[2][1] = Array_CPUTempMultiColorValue[2][1];
                                Array_CPUTempMultiColorValue_Catch[2][2] = Array_CPUTempMultiColorValue[2][2];

                                // Same comma string: three values per cached row, trailing comma
                                // included.
                                string StrColorChanged = "";
                                for (int i = 0; i < Array_CPUTempMultiColorValue_Catch.Length; i++)
                                {
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][0].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][1].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][2].ToString() + ",";
                                }

                                MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", StrColorChanged, RegistryValueKind.String);
                            }
                            // The MB thresholds are synced and written only when at least one of
                            // the three has changed.
                            if ((iMB_CPUTemp0 != iMB_CPUTemp0_Catch) ||
                                (iMB_CPUTemp1 != iMB_CPUTemp1_Catch) ||
                                (iMB_CPUTemp2 != iMB_CPUTemp2_Catch))
                            {
                                iMB_CPUTemp0_Catch = iMB_CPUTemp0;
                                iMB_CPUTemp1_Catch = iMB_CPUTemp1;
                                iMB_CPUTemp2_Catch = iMB_CPUTemp2;

                                MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString(), RegistryValueKind.String);
                            }

                            // Only this close branch also syncs the DRAM thresholds. When any of
                            // the three differs from its cache, the cache takes the current values
                            // and DRAM_CPUTemp0 to DRAM_CPUTemp2 are written as strings.
                            if ((iDRAM_CPUTemp0 != iDRAM_CPUTemp0_Catch) ||
                                (iDRAM_CPUTemp1 != iDRAM_CPUTemp1_Catch) ||
                                (iDRAM_CPUTemp2 != iDRAM_CPUTemp2_Catch))
                            {
                                iDRAM_CPUTemp0_Catch = iDRAM_CPUTemp0;
                                iDRAM_CPUTemp1_Catch = iDRAM_CPUTemp1;
                                iDRAM_CPUTemp2_Catch = iDRAM_CPUTemp2;

                                MainData.SetRegKey("LED", "DRAM_CPUTemp0", iDRAM_CPUTemp0.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "DRAM_CPUTemp1", iDRAM_CPUTemp1.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "DRAM_CPUTemp2", iDRAM_CPUTemp2.ToString(), RegistryValueKind.String);
                            }

                            // The per-profile JARGB copies for the just-updated
                            // CurrentProfileIndex replace the active values when they are
                            // non-empty.
                            string strValue;

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", strValue, RegistryValueKind.String);

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", strValue, RegistryValueKind.String);

                            // The panel is chosen by ShowName at CurrentPart_DeviceIndex, with
                            // Panel_MB_800 for any unlisted name.
                            if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                                Panel_B921.UI_Loaded_byCancel();
                            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                                Panel_B944.UI_Loaded_byCancel();
                            else
                                Panel_MB_800.UI_Loaded_byCancel();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                        {
                            // ITE10: reset, then reload Panel_NV5000, with no registry writes.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_NV5000.UI_Loaded();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                        {
                            // NV5: reset, then reload Panel_NV5000_GPIO_White.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_NV5000_GPIO_White.UI_Loaded();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                        {
                            // T16: reset, then reload Panel_PSU.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_PSU.UI_Loaded();
                        }
                        else
                            PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                        break;
                }

                // The prompt closes before the delayed unlock, as in the exit branch.
                ShowPopWindow_LeavePage(false);
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // After 100 ms on a pool thread, the dispatcher reselects the profile
                        // button and clears the close flag.
                        Thread.Sleep(100);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            foreach (RadioButton rad in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                            {
                                if (rad.Uid == CurrentProfileIndex.ToString())
                                    rad.IsChecked = true;
                            }
                            // The close flag stays true until this delegate runs on the
                            // dispatcher.
                            bModified_PerKey_Close = false;
                            DataCenter.Transfer_ToUI("MainUI", CMD_MysticLight_UnLockUI_ML);
                            // The second unlock command here is the close variant.
                            DataCenter.Transfer_ToUI("MainUI", CMD_MysticLight_UnLockUI_Close);
                        }));
                    }
                    catch
                    {
                    }
                });
                // Returning keeps the later flags from being examined.
                return;
            }
            else if (bModified_PerKey_OtherFeature)
            {
                // Other-feature branch: the per-key Cancel handler runs first for every device,
                // and only then is CurrentProfileIndex updated. This is the reverse of the order
                // used in the close branch.
                PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                UpdateCurrentProfileIndexWhenNonInit(true);

                // The switch key here is DataCenter.CurrentMainDeviceName, not the MainDevice of
                // the current part entry. There is no case for VID_0DB0&PID_1F1E, so that ID takes
                // the default path.
                switch (DataCenter.CurrentMainDeviceName)
                {
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                        // For the four-zone IDs only the effect cancel is left to do, because the
                        // per-key cancel already ran at the top of the branch.
                        Multimedia.Device_4Zone.KeyEffect_Cancel();
                        break;

                    default:
                        // The chipset and T16 tests still read the List_PartItem entry at
                        // CurrentPartIndex, even though the switch used the DataCenter name.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            // The same flag window as in the branches above: the flag is raised
                            // and lowered around the button and modified-state reset.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            // The color cache is synced and saved as in the exit branch. The DRAM
                            // thresholds are not touched in this branch.
                            if ((Array_CPUTempMultiColorValue[0] != Array_CPUTempMultiColorValue_Catch[0]) ||
                                (Array_CPUTempMultiColorValue[1] != Array_CPUTempMultiColorValue_Catch[1]) ||
                                (Array_CPUTempMultiColorValue[2] != Array_CPUTempMultiColorValue_Catch[2]))
                            {
                                Array_CPUTempMultiColorValue_Catch[0][0] = Array_CPUTempMultiColorValue[0][0];
                                Array_CPUTempMultiColorValue_Catch[0][1] = Array_CPUTempMultiColorValue[0][1];
                                Array_CPUTempMultiColorValue_Catch[0][2] = Array_CPUTempMultiColorValue[0][2];

                                Array_CPUTempMultiColorValue_Catch[1][0] = Array_CPUTempMultiColorValue[1][0];
                                Array_CPUTempMultiColorValue_Catch[1][1] = Array_CPUTempMultiColorValue[1][1];
                                Array_CPUTempMultiColorValue_Catch[1][2] = Array_CPUTempMultiColorValue[1][2];

                                Array_CPUTempMultiColorValue_Catch[2][0] = Array_CPUTempMultiColorValue[2][0];
                                Array_CPUTempMultiColorValue_Catch[2][1] = Array_CPUTempMultiColorValue[2][1];
                                Array_CPUTempMultiColorValue_Catch[2][2] = Array_CPUTempMultiColorValue[2][2];

                                // Each cached row adds its first three values. For example, a row
                                // holding 255, 0, 0 contributes "255,0,0," to the stored text.
                                string StrColorChanged = "";
                                for (int i = 0; i < Array_CPUTempMultiColorValue_Catch.Length; i++)
                                {
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][0].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][1].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][2].ToString() + ",";
                                }

                                MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", StrColorChanged, RegistryValueKind.String);
                            }
                            // The MB thresholds are synced to the cache and the registry when any
                            // of the three differs.
                            if ((iMB_CPUTemp0 != iMB_CPUTemp0_Catch) ||
                                (iMB_CPUTemp1 != iMB_CPUTemp1_Catch) ||
                                (iMB_CPUTemp2 != iMB_CPUTemp2_Catch))
                            {
                                iMB_CPUTemp0_Catch = iMB_CPUTemp0;
                                iMB_CPUTemp1_Catch = iMB_CPUTemp1;
                                iMB_CPUTemp2_Catch = iMB_CPUTemp2;

                                MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString(), RegistryValueKind.String);
                            }

                            // The active JARGB values are restored from the copies belonging to
                            // CurrentProfileIndex as updated at the top of this branch.
                            string strValue;

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", strValue, RegistryValueKind.String);

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", strValue, RegistryValueKind.String);

                            // The panel reload is chosen by ShowName, in the same order as the
                            // branches above.
                            if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                                Panel_B921.UI_Loaded_byCancel();
                            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                                Panel_B944.UI_Loaded_byCancel();
                            else
                                Panel_MB_800.UI_Loaded_byCancel();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                        {
                            // ITE10 path: reset, then reload Panel_NV5000.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_NV5000.UI_Loaded();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                        {
                            // NV5 path: reset, then reload Panel_NV5000_GPIO_White.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_NV5000_GPIO_White.UI_Loaded();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                        {
                            // T16 path: reset, then reload Panel_PSU.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_PSU.UI_Loaded();
                        }
                        // There is no final else in this branch. Parts that match none of the
                        // tests rely only on the per-key cancel made at its start.
                        break;
                }

                // The prompt is closed, then the delayed unlock is scheduled.
                ShowPopWindow_LeavePage(false);
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The same 100 ms pool-thread delay before the dispatcher work.
                        Thread.Sleep(100);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            foreach (RadioButton rad in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                            {
                                if (rad.Uid == CurrentProfileIndex.ToString())
                                    rad.IsChecked = true;
                            }
                            // The other-feature flag is cleared, then the plain
                            // CMD_MysticLight_UnLockUI command follows the ML unlock.
                            bModified_PerKey_OtherFeature = false;
                            DataCenter.Transfer_ToUI("MainUI", CMD_MysticLight_UnLockUI_ML);
                            DataCenter.Transfer_ToUI("MainUI", CMD_MysticLight_UnLockUI);
                        }));
                    }
                    catch
                    {
                    }
                });
                // Returning ends the handler for this flag.
                return;
            }
            // Profile branch: it uses a plain if, but every earlier branch has returned, so it is
            // reached only when none of their flags was set. Nothing happens unless a radio button
            // in StackPanel_ProfileLine has a Uid equal to PerKey_Profile_Chosen as text.
            if (bModified_PerKey_Profile)
            {
                // The loop acts on the first matching button and returns from inside it, so later
                // buttons with the same Uid are never used.
                foreach (RadioButton rad in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                {
                    if (rad.Uid == PerKey_Profile_Chosen.ToString())
                    {
                        // Only 1F1E has its own case here. The four-zone IDs have none, so they
                        // take the default path without the effect cancel.
                        switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                        {
                            case "VID_0DB0&PID_1F1E":
                                if (MainData.Panel_NormalDevice != null)
                                    MainData.Panel_NormalDevice.Button_Cancel_Click(MainData.Panel_NormalDevice.Button_Cancel, null);
                                break;

                            default:
                                // The default path tests Chipest[0] first and ItemType second,
                                // like the other branches.
                                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                                {
                                    // Reset window for bButton_Cancel_Click, the same as in the
                                    // other branches.
                                    bButton_Cancel_Click = true;
                                    Button_Apply.IsEnabled = false;
                                    PerKey_Button_Cancel.IsEnabled = false;
                                    bModified_PerKey = false;
                                    bButton_Cancel_Click = false;

                                    // The color rows are synced and saved as above.
                                    if ((Array_CPUTempMultiColorValue[0] != Array_CPUTempMultiColorValue_Catch[0]) ||
                                        (Array_CPUTempMultiColorValue[1] != Array_CPUTempMultiColorValue_Catch[1]) ||
                                        (Array_CPUTempMultiColorValue[2] != Array_CPUTempMultiColorValue_Catch[2]))
                                    {
                                        Array_CPUTempMultiColorValue_Catch[0][0] = Array_CPUTempMultiColorValue[0][0];
                                        Array_CPUTempMultiColorValue_Catch[0][1] = Array_CPUTempMultiColorValue[0][1];
                                        Array_CPUTempMultiColorValue_Catch[0][2] = Array_CPUTempMultiColorValue[0][2];

                                        Array_CPUTempMultiColorValue_Catch[1][0] = Array_CPUTempMultiColorValue[1][0];
                                        Array_CPUTempMultiColorValue_Catch[1][1] = Array_CPUTempMultiColorValue[1][1];
                                        Array_CPUTempMultiColorValue_Catch[1][2] = Array_CPUTempMultiColorValue[1][2];

                                        Array_CPUTempMultiColorValue_Catch[2][0] = Array_CPUTempMultiColorValue[2][0];
                                        Array_CPUTempMultiColorValue_Catch[2][1] = Array_CPUTempMultiColorValue[2][1];
                                        Array_CPUTempMultiColorValue_Catch[2][2] = Array_CPUTempMultiColorValue[2][2];

                                        // Comma string built from the cached rows, ending with a
                                        // comma.
                                        string StrColorChanged = "";
                                        for (int i = 0; i < Array_CPUTempMultiColorValue_Catch.Length; i++)
                                        {
                                            StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][0].ToString() + ",";
                                            StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][1].ToString() + ",";
                                            StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][2].ToString() + ",";
                                        }

                                        MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", StrColorChanged, RegistryValueKind.String);
                                    }
                                    // The MB threshold values are written when any of the three
                                    // differs.
                                    if ((iMB_CPUTemp0 != iMB_CPUTemp0_Catch) ||
                                        (iMB_CPUTemp1 != iMB_CPUTemp1_Catch) ||
                                        (iMB_CPUTemp2 != iMB_CPUTemp2_Catch))
                                    {
                                        iMB_CPUTemp0_Catch = iMB_CPUTemp0;
                                        iMB_CPUTemp1_Catch = iMB_CPUTemp1;
                                        iMB_CPUTemp2_Catch = iMB_CPUTemp2;

                                        MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0.ToString(), RegistryValueKind.String);
                                        MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString(), RegistryValueKind.String);
                                        MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString(), RegistryValueKind.String);
                                    }

                                    // The JARGB copies used are those of CurrentProfileIndex, the
                                    // profile being left. PerKey_Profile_Chosen is only applied at
                                    // the end, when its radio button is checked.
                                    string strValue;

                                    strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString());
                                    if (!string.IsNullOrEmpty(strValue))
                                        MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", strValue, RegistryValueKind.String);
                                    strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString());
                                    if (!string.IsNullOrEmpty(strValue))
                                        MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", strValue, RegistryValueKind.String);

                                    strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString());
                                    if (!string.IsNullOrEmpty(strValue))
                                        MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", strValue, RegistryValueKind.String);
                                    strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString());
                                    if (!string.IsNullOrEmpty(strValue))
                                        MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", strValue, RegistryValueKind.String);

                                    // The panel reload is chosen by ShowName at
                                    // CurrentPart_DeviceIndex.
                                    if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                                        Panel_B921.UI_Loaded_byCancel();
                                    else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                                        Panel_B944.UI_Loaded_byCancel();
                                    else
                                        Panel_MB_800.UI_Loaded_byCancel();
                                }
                                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                                {
                                    // ITE10 path: reset, then reload Panel_NV5000.
                                    bButton_Cancel_Click = true;
                                    Button_Apply.IsEnabled = false;
                                    PerKey_Button_Cancel.IsEnabled = false;
                                    bModified_PerKey = false;
                                    bButton_Cancel_Click = false;

                                    Panel_NV5000.UI_Loaded();
                                }
                                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                                {
                                    // NV5 path: reset, then reload Panel_NV5000_GPIO_White.
                                    bButton_Cancel_Click = true;
                                    Button_Apply.IsEnabled = false;
                                    PerKey_Button_Cancel.IsEnabled = false;
                                    bModified_PerKey = false;
                                    bButton_Cancel_Click = false;

                                    Panel_NV5000_GPIO_White.UI_Loaded();
                                }
                                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                                {
                                    // T16 path: reset, then reload Panel_PSU.
                                    bButton_Cancel_Click = true;
                                    Button_Apply.IsEnabled = false;
                                    PerKey_Button_Cancel.IsEnabled = false;
                                    bModified_PerKey = false;
                                    bButton_Cancel_Click = false;

                                    Panel_PSU.UI_Loaded();
                                }
                                else
                                    PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                                break;
                        }

                        // After the prompt closes, this branch waits 500 ms with Thread.Sleep on
                        // the calling thread instead of in a pool task, so the handler itself is
                        // held for that time.
                        ShowPopWindow_LeavePage(false);
                        Thread.Sleep(500);
                        try
                        {
                            // The queued delegate clears both bModified_PerKey and the profile
                            // flag before checking the chosen radio button. Any Checked handler
                            // fired by rad.IsChecked = true therefore sees both flags already
                            // false.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                bModified_PerKey = false;
                                bModified_PerKey_Profile = false;
                                DataCenter.Transfer_ToUI("MainUI", CMD_MysticLight_UnLockUI_ML);
                                // rad is the loop variable captured by the lambda. Each foreach
                                // iteration has its own variable, so this still refers to the
                                // matched button when the delegate runs.
                                rad.IsChecked = true;
                            }));
                        }
                        catch
                        {
                        }
                        // Returns after handling the first match.
                        return;
                    }
                }
                // Reached when no Uid matched: the handler returns without closing the prompt or
                // clearing any flag.
                return;
            }
            else if (bModified_PerKey_AllSync)
            {
                // All Sync branch: the prompt is closed first, even on the early return below.
                ShowPopWindow_LeavePage(false);

                // With one part or none in List_PartItem, only the All Sync and device-button
                // flags are cleared. No rollback, UI unlock or AllSync_Checked call follows.
                if (MainData.List_PartItem.Count <= 1)
                {
                    bModified_PerKey_AllSync = false;
                    bModified_PerKey_Tbtn = false;
                    return;
                }

                // Otherwise the same device dispatch as the exit branch rolls back the current
                // part.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                        // For the four-zone IDs, the effect is cancelled and then the per-key
                        // Cancel handler runs.
                        Multimedia.Device_4Zone.KeyEffect_Cancel();
                        PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                        break;

                    case "VID_0DB0&PID_1F1E":
                        // The rollback is skipped when the normal-device panel is null, but the
                        // queued unlock below still runs.
                        if (MainData.Panel_NormalDevice != null)
                            MainData.Panel_NormalDevice.Button_Cancel_Click(MainData.Panel_NormalDevice.Button_Cancel, null);
                        break;

                    default:
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            // Reset window for bButton_Cancel_Click, as in every chipset path.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            // The color rows are synced into the cache and saved.
                            if ((Array_CPUTempMultiColorValue[0] != Array_CPUTempMultiColorValue_Catch[0]) ||
                                (Array_CPUTempMultiColorValue[1] != Array_CPUTempMultiColorValue_Catch[1]) ||
                                (Array_CPUTempMultiColorValue[2] != Array_CPUTempMultiColorValue_Catch[2]))
                            {
                                Array_CPUTempMultiColorValue_Catch[0][0] = Array_CPUTempMultiColorValue[0][0];
                                Array_CPUTempMultiColorValue_Catch[0][1] = Array_CPUTempMultiColorValue[0][1];
                                Array_CPUTempMultiColorValue_Catch[0][2] = Array_CPUTempMultiColorValue[0][2];

                                Array_CPUTempMultiColorValue_Catch[1][0] = Array_CPUTempMultiColorValue[1][0];
                                Array_CPUTempMultiColorValue_Catch[1][1] = Array_CPUTempMultiColorValue[1][1];
                                Array_CPUTempMultiColorValue_Catch[1][2] = Array_CPUTempMultiColorValue[1][2];

                                Array_CPUTempMultiColorValue_Catch[2][0] = Array_CPUTempMultiColorValue[2][0];
                                Array_CPUTempMultiColorValue_Catch[2][1] = Array_CPUTempMultiColorValue[2][1];
                                Array_CPUTempMultiColorValue_Catch[2][2] = Array_CPUTempMultiColorValue[2][2];

                                // Comma string, three values per cached row.
                                string StrColorChanged = "";
                                for (int i = 0; i < Array_CPUTempMultiColorValue_Catch.Length; i++)
                                {
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][0].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][1].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][2].ToString() + ",";
                                }

                                MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", StrColorChanged, RegistryValueKind.String);
                            }
                            // The MB thresholds are synced and written when any of them changed.
                            if ((iMB_CPUTemp0 != iMB_CPUTemp0_Catch) ||
                                (iMB_CPUTemp1 != iMB_CPUTemp1_Catch) ||
                                (iMB_CPUTemp2 != iMB_CPUTemp2_Catch))
                            {
                                iMB_CPUTemp0_Catch = iMB_CPUTemp0;
                                iMB_CPUTemp1_Catch = iMB_CPUTemp1;
                                iMB_CPUTemp2_Catch = iMB_CPUTemp2;

                                MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString(), RegistryValueKind.String);
                            }

                            // Active JARGB values are restored from the copies of
                            // CurrentProfileIndex; empty copies are skipped.
                            string strValue;

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", strValue, RegistryValueKind.String);

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", strValue, RegistryValueKind.String);

                            // The panel reload is chosen by ShowName.
                            if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                                Panel_B921.UI_Loaded_byCancel();
                            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                                Panel_B944.UI_Loaded_byCancel();
                            else
                                Panel_MB_800.UI_Loaded_byCancel();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                        {
                            // ITE10 path: reset, then reload Panel_NV5000.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_NV5000.UI_Loaded();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                        {
                            // NV5 path: reset, then reload Panel_NV5000_GPIO_White.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_NV5000_GPIO_White.UI_Loaded();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                        {
                            // T16 path: reset, then reload Panel_PSU.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            Panel_PSU.UI_Loaded();
                        }
                        else
                            PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                        break;
                }

                // The predicate always yields false, so SpinUntil returns only when its 500 ms
                // timeout ends. The handler is held on this thread for that whole time.
                SpinWait.SpinUntil(() => false ? true : false, 500);
                try
                {
                    // The queued delegate clears the All Sync flag, sends the ML unlock, and then
                    // calls AllSync_Checked with the AllSync control as sender, so All Sync
                    // processing runs after the discard.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        bModified_PerKey_AllSync = false;
                        // The device-button flag is also cleared here. Otherwise a later Discard
                        // click with no higher flag set would enter the device-button branch.
                        if (bModified_PerKey_Tbtn)
                            bModified_PerKey_Tbtn = false;
                        DataCenter.Transfer_ToUI("MainUI", CMD_MysticLight_UnLockUI_ML);
                        AllSync_Checked(AllSync, null);
                    }));
                }
                catch
                {
                }
            }
            else if (bModified_PerKey_Tbtn)
            {
                // Device-button branch: the prompt is closed and bModified_PerKey is cleared
                // before the target device is checked, so both happen even on the early returns
                // below.
                ShowPopWindow_LeavePage(false);
                bModified_PerKey = false;

                // Dispatch on the MainDevice of the current part decides both the rollback and
                // whether ChosenTbtn is clicked again afterwards.
                switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                        // The target device ID is the second '|'-separated field of
                        // ChosenTbtn.Tag; for a tag "A|B" it is "B". If no part has that
                        // MainDevice, the flag is cleared and the handler returns with no
                        // rollback. The tag must contain a '|', or indexing with [1] throws.
                        if (MainData.List_PartItem.FindIndex((x) => { return x.MainDevice == (ChosenTbtn.Tag.ToString().Split('|'))[1]; }) < 0)
                        {
                            bModified_PerKey_Tbtn = false;
                            return;
                        }
                        // Here the per-key cancel runs before the four-zone effect cancel, the
                        // opposite order from the other branches.
                        PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                        Multimedia.Device_4Zone.KeyEffect_Cancel();
                        // The 100 ms sleep runs on the calling thread, before the click is queued
                        // again.
                        Thread.Sleep(100);
                        try
                        {
                            // The queued delegate clears the flag first, so it is already false
                            // when stack_button_Click runs for ChosenTbtn.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                bModified_PerKey_Tbtn = false;
                                stack_button_Click(ChosenTbtn, null);
                            }));
                        }
                        catch
                        {
                        }
                        break;
                    // These eight IDs get a rollback only: the flag is cleared first, then the
                    // per-key cancel and a 100 ms sleep. There is no target check and no second
                    // click on ChosenTbtn.
                    case "VID_0DB0&PID_0D51":
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_DDD1":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_BB4B":
                    case "VID_0DB0&PID_87CF":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_EA38":
                        bModified_PerKey_Tbtn = false;
                        PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                        Thread.Sleep(100);
                        break;
                    case "VID_0DB0&PID_1F1E":
                        // Same target check as the four-zone case, done before any rollback.
                        if (MainData.List_PartItem.FindIndex((x) => { return x.MainDevice == (ChosenTbtn.Tag.ToString().Split('|'))[1]; }) < 0)
                        {
                            bModified_PerKey_Tbtn = false;
                            return;
                        }
                        // The normal-device panel is cancelled when it exists, followed by the
                        // same sleep and queued click.
                        if (MainData.Panel_NormalDevice != null)
                            MainData.Panel_NormalDevice.Button_Cancel_Click(MainData.Panel_NormalDevice.Button_Cancel, null);
                        Thread.Sleep(100);
                        try
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                bModified_PerKey_Tbtn = false;
                                stack_button_Click(ChosenTbtn, null);
                            }));
                        }
                        catch
                        {
                        }
                        break;

                    default:
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            // For NUC126_MB800 the target check comes before the reset. A missing
                            // target therefore leaves the buttons, cached values and registry
                            // untouched.
                            if (MainData.List_PartItem.FindIndex((x) => { return x.MainDevice == (ChosenTbtn.Tag.ToString().Split('|'))[1]; }) < 0)
                            {
                                bModified_PerKey_Tbtn = false;
                                return;
                            }

                            // Reset window for bButton_Cancel_Click.
                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            // The color rows are synced into the cache and saved.
                            if ((Array_CPUTempMultiColorValue[0] != Array_CPUTempMultiColorValue_Catch[0]) ||
                                (Array_CPUTempMultiColorValue[1] != Array_CPUTempMultiColorValue_Catch[1]) ||
                                (Array_CPUTempMultiColorValue[2] != Array_CPUTempMultiColorValue_Catch[2]))
                            {
                                Array_CPUTempMultiColorValue_Catch[0][0] = Array_CPUTempMultiColorValue[0][0];
                                Array_CPUTempMultiColorValue_Catch[0][1] = Array_CPUTempMultiColorValue[0][1];
                                Array_CPUTempMultiColorValue_Catch[0][2] = Array_CPUTempMultiColorValue[0][2];

                                Array_CPUTempMultiColorValue_Catch[1][0] = Array_CPUTempMultiColorValue[1][0];
                                Array_CPUTempMultiColorValue_Catch[1][1] = Array_CPUTempMultiColorValue[1][1];
                                Array_CPUTempMultiColorValue_Catch[1][2] = Array_CPUTempMultiColorValue[1][2];

                                Array_CPUTempMultiColorValue_Catch[2][0] = Array_CPUTempMultiColorValue[2][0];
                                Array_CPUTempMultiColorValue_Catch[2][1] = Array_CPUTempMultiColorValue[2][1];
                                Array_CPUTempMultiColorValue_Catch[2][2] = Array_CPUTempMultiColorValue[2][2];

                                // Comma string of the cached rows, trailing comma included.
                                string StrColorChanged = "";
                                for (int i = 0; i < Array_CPUTempMultiColorValue_Catch.Length; i++)
                                {
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][0].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][1].ToString() + ",";
                                    StrColorChanged += Array_CPUTempMultiColorValue_Catch[i][2].ToString() + ",";
                                }

                                MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", StrColorChanged, RegistryValueKind.String);
                            }
                            // The MB thresholds are synced when any of the three differs.
                            if ((iMB_CPUTemp0 != iMB_CPUTemp0_Catch) ||
                                (iMB_CPUTemp1 != iMB_CPUTemp1_Catch) ||
                                (iMB_CPUTemp2 != iMB_CPUTemp2_Catch))
                            {
                                iMB_CPUTemp0_Catch = iMB_CPUTemp0;
                                iMB_CPUTemp1_Catch = iMB_CPUTemp1;
                                iMB_CPUTemp2_Catch = iMB_CPUTemp2;

                                MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString(), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString(), RegistryValueKind.String);
                            }

                            // The per-profile JARGB copies of CurrentProfileIndex replace the
                            // active values when non-empty.
                            string strValue;

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", strValue, RegistryValueKind.String);

                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", strValue, RegistryValueKind.String);
                            strValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString());
                            if (!string.IsNullOrEmpty(strValue))
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", strValue, RegistryValueKind.String);

                            // The panel reload is chosen by ShowName at CurrentPart_DeviceIndex.
                            if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                                Panel_B921.UI_Loaded_byCancel();
                            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                                Panel_B944.UI_Loaded_byCancel();
                            else
                                Panel_MB_800.UI_Loaded_byCancel();
                            // No sleep comes before this queue, unlike the four-zone, 1F1E and
                            // fallback paths.
                            try
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    bModified_PerKey_Tbtn = false;
                                    stack_button_Click(ChosenTbtn, null);
                                }));
                            }
                            catch
                            {
                            }
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                        {
                            // ITE10: the target check comes first; a missing target returns with
                            // only the flag cleared.
                            if (MainData.List_PartItem.FindIndex((x) => { return x.MainDevice == (ChosenTbtn.Tag.ToString().Split('|'))[1]; }) < 0)
                            {
                                bModified_PerKey_Tbtn = false;
                                return;
                            }

                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            // Panel_NV5000 reloads, then the click is queued again without a
                            // sleep.
                            Panel_NV5000.UI_Loaded();
                            try
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    bModified_PerKey_Tbtn = false;
                                    stack_button_Click(ChosenTbtn, null);
                                }));
                            }
                            catch
                            {
                            }
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                        {
                            // NV5: same target check before the reset.
                            if (MainData.List_PartItem.FindIndex((x) => { return x.MainDevice == (ChosenTbtn.Tag.ToString().Split('|'))[1]; }) < 0)
                            {
                                bModified_PerKey_Tbtn = false;
                                return;
                            }

                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            // Panel_NV5000_GPIO_White reloads, then the click is queued again.
                            Panel_NV5000_GPIO_White.UI_Loaded();
                            try
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    bModified_PerKey_Tbtn = false;
                                    stack_button_Click(ChosenTbtn, null);
                                }));
                            }
                            catch
                            {
                            }
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                        {
                            // T16: same target check before the reset.
                            if (MainData.List_PartItem.FindIndex((x) => { return x.MainDevice == (ChosenTbtn.Tag.ToString().Split('|'))[1]; }) < 0)
                            {
                                bModified_PerKey_Tbtn = false;
                                return;
                            }

                            bButton_Cancel_Click = true;
                            Button_Apply.IsEnabled = false;
                            PerKey_Button_Cancel.IsEnabled = false;
                            bModified_PerKey = false;
                            bButton_Cancel_Click = false;

                            // Panel_PSU reloads, then the click is queued again.
                            Panel_PSU.UI_Loaded();
                            try
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    bModified_PerKey_Tbtn = false;
                                    stack_button_Click(ChosenTbtn, null);
                                }));
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // Fallback for other parts: target check, per-key cancel, a 100 ms
                            // sleep, then the queued click.
                            if (MainData.List_PartItem.FindIndex((x) => { return x.MainDevice == (ChosenTbtn.Tag.ToString().Split('|'))[1]; }) < 0)
                            {
                                bModified_PerKey_Tbtn = false;
                                return;
                            }
                            PerKey_Button_Cancel_Click(PerKey_Button_Cancel, null);
                            Thread.Sleep(100);
                            try
                            {
                                // The flag is cleared before stack_button_Click runs for
                                // ChosenTbtn, as in the other paths.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    bModified_PerKey_Tbtn = false;
                                    stack_button_Click(ChosenTbtn, null);
                                }));
                            }
                            catch
                            {
                            }
                        }
                        break;
                }
            }
            else if (bModified_PerKey_Port)
            {
                // Port branch: it acts only through MainData.Panel_NormalDevice; when that is
                // null, only the prompt is closed. This branch does not change
                // bModified_PerKey_Port.
                if (MainData.Panel_NormalDevice != null)
                {
                    // bCanPreview is false only around the cancel of PerKey_Port_CurrentPort. It
                    // is set back to true before the port radio buttons change.
                    MainData.Panel_NormalDevice.bCanPreview = false;
                    MainData.Panel_NormalDevice.Button_Cancel_Click(MainData.Panel_NormalDevice.PerKey_Port_CurrentPort);
                    MainData.Panel_NormalDevice.bCanPreview = true;
                    // PerKey_Port_Chosen values 0 to 3 check RadioButton_Port1 to
                    // RadioButton_Port4. Any other value, such as 4 or -1, checks
                    // RadioButton_PortAll.
                    if (MainData.Panel_NormalDevice.PerKey_Port_Chosen == 0)
                        MainData.Panel_NormalDevice.RadioButton_Port1.IsChecked = true;
                    else if (MainData.Panel_NormalDevice.PerKey_Port_Chosen == 1)
                        MainData.Panel_NormalDevice.RadioButton_Port2.IsChecked = true;
                    else if (MainData.Panel_NormalDevice.PerKey_Port_Chosen == 2)
                        MainData.Panel_NormalDevice.RadioButton_Port3.IsChecked = true;
                    else if (MainData.Panel_NormalDevice.PerKey_Port_Chosen == 3)
                        MainData.Panel_NormalDevice.RadioButton_Port4.IsChecked = true;
                    else
                        MainData.Panel_NormalDevice.RadioButton_PortAll.IsChecked = true;
                    // Apply runs with null sender and args, after the chosen port's radio button
                    // is checked, so that selection is already in place when it is called.
                    MainData.Panel_NormalDevice.Button_Apply_Click(null, null);
                }
                // The prompt closes last in this branch, after the apply, and it also closes when
                // the panel is null.
                ShowPopWindow_LeavePage(false);
            }
        }
    }
}
