/*
 * Handles the all-sync switch, a few toggles and the Apply button of the lighting control's main
 * view. AllSync_Checked moves the panels into the sync layout, resets each device button's sync
 * checkbox from the current selection, and sets CurrentPartTag and whether Apply is enabled.
 * Button_Apply_Click shows a loading mask and clears per-key edit state according to the selected
 * part's device string, chip or item type. It then writes cycle and sync settings and runs the
 * profile save and SynchronizeApplyData on a background task. A dispatcher callback in that task's
 * finally block re-enables or keeps disabling Apply, resets the flags, stops the animation and
 * hides the mask. bAllSyncSwitchChecked, bProfileSelectChanged, DataCenter.bModified_PerKey and
 * MainData.List_PartItem are shared between these methods.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Threading;
using System.Drawing;
using Size = System.Windows.Size;
using Microsoft.Win32;
using UC_Mystic_Light.Animation_3rd;
using System.Windows.Controls.Primitives;
using static UC_Mystic_Light.Multimedia;
using System.Security;
using System.Drawing.Imaging;
namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {

        /// <summary>
        /// Runs when the all-sync switch is checked. If per-key edits are still unsaved, it only
        /// sets bModified_PerKey_AllSync, opens the leave-page prompt and returns before any panel
        /// or checkbox changes.
        /// </summary>
        public void AllSync_Checked(object sender, RoutedEventArgs e)
        {

            if (DataCenter.bModified_PerKey == true)
            {
                DataCenter.bModified_PerKey_AllSync = true;
                ShowPopWindow_LeavePage(true);
                return;
            }

            tbFavoriteColor.Visibility = Visibility.Hidden;
            canFavoriteColors.Visibility = Visibility.Hidden;
            grid_option.Visibility = Visibility.Hidden;
            grid_NormalDevice.Visibility = Visibility.Hidden;
           
            // The V2 scan, setting and palette grids are hidden, and the main style controls
            // shown, only when that feature is supported; otherwise those controls keep their
            // current visibility.
            if (MainData.bSupportJargbV2.Equals(true))
            {
                JargbV2_Scan_Grid.Visibility = Visibility.Hidden;
                JargbV2_Setting_Grid.Visibility = Visibility.Hidden;
                JargbV2_SettingPage_Basic.Visibility = Visibility.Hidden;
                JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
                JargbV2_Palette_Grid.Visibility = Visibility.Hidden;
                rectMainStyleLine.Visibility = Visibility.Visible;
                tbxLEDStyle.Visibility = Visibility.Visible;
                ComboBox_Style.Visibility = Visibility.Visible;
                ColorPalette.Visibility = Visibility.Visible;
                ParameterScrollViewer.Visibility = Visibility.Visible;
                Canvas_DevicePanel.Visibility = Visibility.Visible;
            }
            // Button_Apply_Click reads this flag: while it is true, the per-device branch is
            // skipped and ML3.cfg is not saved.
            bAllSyncSwitchChecked = true;

            // First pass over the buttons: bOnCheck notes whether any device button is currently
            // selected, and bUnCheck notes whether any non-exempt device has its sync checkbox
            // cleared.
            bool bUnCheck = false;
            bool bOnCheck = false;

            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonArray[i] != null)
                {
                    if (StackButtonArray[i].stack_button.IsChecked == true)
                    { bOnCheck = true; }

                    if (StackButtonArray[i].IsSyncException() == false && StackButtonArray[i].SyncCheck.IsChecked == false)
                    { bUnCheck = true; }
                }
            }

            // The ABL device button is checked only when no stack button has already set the flag;
            // the same holds for bUnCheck below.
            if (bOnCheck == false)
            { if (Style_Button_ABLdevice.stack_button.IsChecked == true) { bOnCheck = true; } }

            if (bUnCheck == false)

            { if (Style_Button_ABLdevice.SyncCheck.IsChecked == false) { bUnCheck = true; } }

            // Second pass: every sync checkbox is shown, and exempt devices are forced unchecked
            // and disabled. If a button was selected, each other checkbox is checked. If none was,
            // each takes bUnCheck. With no selection and one cleared box, all become checked. With
            // no selection and all boxes already checked, all become unchecked.
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonArray[i] != null)
                {
                    StackButtonArray[i].SyncCheck.Visibility = Visibility.Visible;

                    if (StackButtonArray[i].IsSyncException())
                    {
                        StackButtonArray[i].SyncCheck.IsChecked = false;
                        StackButtonArray[i].SyncCheck.IsEnabled = false;
                        StackButtonArray[i].stack_button.IsChecked = false;
                    }
                    else
                    {
                        if (bOnCheck == false)
                        {
                            // bAllSync_uncheck is true only while this assignment runs, so any
                            // Checked or Unchecked handler raised by the change sees it set.
                            bAllSync_uncheck = true;
                            StackButtonArray[i].SyncCheck.IsChecked = bUnCheck;
                            bAllSync_uncheck = false;
                        }
                        else
                        { StackButtonArray[i].SyncCheck.IsChecked = true; }

                        StackButtonArray[i].SyncCheck.IsEnabled = true;
                        // Each device button is deselected, so no single device stays active in
                        // sync mode.
                        StackButtonArray[i].stack_button.IsChecked = false;
                    }
                }
            }

            // The ABL device button follows the same rule as the stack buttons: its checkbox takes
            // bUnCheck when nothing was selected, and is checked otherwise.
            if (bOnCheck == false)
            {
                bAllSync_uncheck = true;
                Style_Button_ABLdevice.SyncCheck.IsChecked = bUnCheck;
                bAllSync_uncheck = false;
            }
            else
            { Style_Button_ABLdevice.SyncCheck.IsChecked = true; }

            Style_Button_ABLdevice.SyncCheck.IsEnabled = true;
            Style_Button_ABLdevice.stack_button.IsChecked = false;

            // The ABL device panel is swapped for the main device panel.
            Main_ABL_Devices.Visibility = Visibility.Hidden;
            Main_ML_Devices.Visibility = Visibility.Visible;


            // IsBtnChangeCombo is held true only for the duration of SetZoneAllSync.
            IsBtnChangeCombo = true;
            SetZoneAllSync();
            IsBtnChangeCombo = false;

            // Any exception from SetMiddleImage is swallowed, so the palette and Apply setup below
            // still run.
            try { SetMiddleImage("Sync", "", 0); } catch { }
            ColorPalette.SetSelectionEnable(4, false);
            bSelectParty = false;

            // Apply is disabled only when nothing was selected and no checkbox was cleared. That
            // is the case where the loops above just unchecked every sync box.
            if ((bOnCheck == false) && (bUnCheck == false))
                Button_Apply.IsEnabled = false;
            else
                Button_Apply.IsEnabled = true;

            // This is a pipe-separated tag. The Apply finally block matches CurrentPartTag against
            // device strings with Contains, and this tag contains none of them.
            CurrentPartTag = "Style_Button_AllSync|AllSync|0|1";
        }
        
        /// <summary>
        /// Back panel view used by the two logo handlers; it may be null, and they check before
        /// using it.
        /// </summary>
        public UC_Panel_NXG25_Back Panel_NXG25_Back;
        
        /// <summary>
        /// Logs the click, runs the keeper, then shows the test element. The unchecked and close
        /// handlers below do nothing.
        /// </summary>
        public void AmbientLight_Checked(object sender, RoutedEventArgs e)
        {
            MainData.Send_CollectInfo("Ambient Link click");
            MainData.RunKeeper();
            test.Visibility = Visibility.Visible;
        }
        public void AmbientLight_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        public void AmbientLight_Close() {
        }

        
        private void Rdb_NXG_On_Checked(object sender, RoutedEventArgs e)
        {
            // FindIndex gives -1 when no part has this device string, and then nothing is written.
            // The value name is built from tempList[0].Index minus the found index. For example, 7
            // and 5 give LightLogo2, set to "*Enable".
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
            if (index > -1 && tempList.Count>0)
                MainData.SetRegKey("LED", "LightLogo" + (tempList[0].Index - index).ToString(), "*Enable", RegistryValueKind.String);
            if (Panel_NXG25_Back != null)
            {
                Panel_NXG25_Back.logo_ON.Visibility = Visibility.Visible;
                Panel_NXG25_Back.logo_OFF.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Mirror of the On handler: it writes "*Disable" to the same computed value name and swaps
        /// which logo image is visible.
        /// </summary>
        private void Rdb_NXG_Off_Checked(object sender, RoutedEventArgs e)
        {
            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
            if (index > -1 && tempList.Count > 0)
                MainData.SetRegKey("LED", "LightLogo" + (tempList[0].Index - index).ToString(), "*Disable", RegistryValueKind.String);
            if (Panel_NXG25_Back != null)
            {
                Panel_NXG25_Back.logo_ON.Visibility = Visibility.Hidden;
                Panel_NXG25_Back.logo_OFF.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Turning on "all colors" copies the palette's current RGB into every swatch's fill and
        /// into Array_MultiColorValue, then calls SetAnimation. Array_MultiColorValue needs at
        /// least listMultiColors.Count rows of three entries. The swatches are disabled, so they
        /// can't be picked individually.
        /// </summary>
        void MultiColorAll_Checked(object sender, RoutedEventArgs e)
        {
            bColorsAll = true;
            for (int i = 0; i < listMultiColors.Count; i++)
            {
                listMultiColors[i].IsEnabled = false;
                listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                listMultiColors[i].StrokeThickness = 2;
                listMultiColors[i].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                Array_MultiColorValue[i][0] = ColorPalette.GetCurrentRGB[0];
                Array_MultiColorValue[i][1] = ColorPalette.GetCurrentRGB[1];
                Array_MultiColorValue[i][2] = ColorPalette.GetCurrentRGB[2];
            }
            SetAnimation();
        }

        /// <summary>
        /// Re-enables the swatches without restoring earlier colors or calling SetAnimation. The
        /// swatch at CurrentMultiColorsIndex gets the label stroke, so that index must lie within
        /// listMultiColors.
        /// </summary>
        void MultiColorAll_Unchecked(object sender, RoutedEventArgs e)
        {
            bColorsAll = false;
            for (int i = 0; i < listMultiColors.Count; i++)
            {
                listMultiColors[i].IsEnabled = true;
                listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                listMultiColors[i].StrokeThickness = 2;
            }
            listMultiColors[CurrentMultiColorsIndex].Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
            listMultiColors[CurrentMultiColorsIndex].StrokeThickness = 2;
        }

        #region Off MultiSelect
        /// <summary>
        /// Ignored until bInited is set. bMultiSelectEvent stays true while one of the three flags
        /// is updated. The sender must be a CheckBox, and other names leave every flag unchanged.
        /// </summary>
        private void OffMultiSelect_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                bMultiSelectEvent = true;
                CheckBox thisCheckBox = sender as CheckBox;
                switch (thisCheckBox.Name)
                {
                    case "OffMultiSelectFront":
                        bMultiSelectFront = true;
                        break;
                    case "OffMultiSelectSide":
                        bMultiSelectSide = true;
                        break;
                    case "OffMultiSelectBack":
                        bMultiSelectBack = true;
                        break;
                }
                bMultiSelectEvent = false;
            }
        }

        private void OffMultiSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                bMultiSelectEvent = true;
                CheckBox thisCheckBox = sender as CheckBox;
                switch (thisCheckBox.Name)
                {
                    case "OffMultiSelectFront":
                        bMultiSelectFront = false;
                        break;
                    case "OffMultiSelectSide":
                        bMultiSelectSide = false;
                        break;
                    case "OffMultiSelectBack":
                        bMultiSelectBack = false;
                        break;
                }
                // If clearing this box left all three flags false, the box is re-checked so at
                // least one stays on. That assignment raises OffMultiSelect_Checked, which sets
                // the flag back to true while bMultiSelectEvent is still true.
                if (!bMultiSelectSide && !bMultiSelectFront && !bMultiSelectBack)//保持一個Enable
                { thisCheckBox.IsChecked = true; }
                bMultiSelectEvent = false;
            }
        }
        #endregion

        #region Party

        private void Party_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }
        public void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The mask and loading animation appear before any work starts.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            MainData.LogMessage.WriteErrLog("Button_Apply Trigger!");

            // When the GlowSync border is visible and UpdateMonitorGlowSyncandBrightness returns
            // true, the handler returns here. The rest of Apply, including the background task, is
            // skipped.
            if (MainData.main_window.Border_Monitor_GlowSync.Visibility == Visibility.Visible)
            {
                if (UpdateMonitorGlowSyncandBrightness().Equals(true))
                {                    
                    return;
                }

            }
            // Apply is disabled and bButtonApply_Click raised. The dispatcher callback in the
            // task's finally block resets both.
            Button_Apply.IsEnabled = false;
            bButtonApply_Click = true;
            
                

            // The per-device branch runs only for a valid selected part while all-sync is off.
            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count && !bAllSyncSwitchChecked)
            {
                String curMainDevice = MainData.List_PartItem[CurrentPartIndex].MainDevice;

                // For each listed device string: bPerKeySave is set only if Apply has keyboard
                // focus, Cancel is disabled, per-key state is cleared and an unlock command is
                // sent. The mask and loading canvas are shown again only when bleaveallsync is
                // false. Unlisted strings fall through to the chip checks below.
                switch (curMainDevice)
                {
                    case "VID_1462&PID_1565":
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_87CF":
                    case "VID_0DB0&PID_0D51":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                    case "VID_1462&PID_1601":
                    case "VID_0DB0&PID_1602":
                    case "VID_1462&PID_1603":
                    case "VID_0DB0&PID_1607":
                    case "VID_0DB0&PID_1801":
                    case "VID_0DB0&PID_2654":
                    case "VID_0DB0&PID_1605":
                    case "VID_0DB0&PID_B231":
                    case "VID_0DB0&PID_1620":
                    case "VID_0DB0&PID_32C0":
                    case "VID_0DB0&PID_8E9A":
                    case "VID_0DB0&PID_BB4B":
                    case "VID_0DB0&PID_361A":
                    case "VID_0DB0&PID_1FC6":
                    case "VID_0DB0&PID_E77E":
                        
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_EA38":
                    case "VID_1462&PID_3FA4":
                    case "VID_0DB0&PID_DDD1":
                    case "VID_0DB0&PID_8BA3":
                     
                        if (Button_Apply.IsFocused == true)
                        { bPerKeySave = true; }
                        PerKey_Button_Cancel.IsEnabled = false;
                        DataCenter.bModified_PerKey = false;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                        if (!bleaveallsync)
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            
                            
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();}
                        break;
                }

                // These checks apply the same steps by chip or item type, and they run even after
                // the device-string case above. For NUC126_MB800, focus on the one-device V2 apply
                // button also sets bPerKeySave.
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    if (Button_Apply.IsFocused == true || Button_JARGB_V2_OneDevice_Apply.IsFocused == true)
                    {
                        bPerKeySave = true;
                    }
                    PerKey_Button_Cancel.IsEnabled = false;
                    DataCenter.bModified_PerKey = false;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                    if (!bleaveallsync)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        
                        
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();}
                }
                else if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE10 || MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                {
                    if (Button_Apply.IsFocused == true)
                    {
                        bPerKeySave = true;
                    }
                    PerKey_Button_Cancel.IsEnabled = false;
                    DataCenter.bModified_PerKey = false;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                    if (!bleaveallsync)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        
                        
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();}
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ItemType == "T16")
                {
                    if (Button_Apply.IsFocused == true)
                    {
                        bPerKeySave = true;
                    }
                    PerKey_Button_Cancel.IsEnabled = false;
                    DataCenter.bModified_PerKey = false;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                    if (!bleaveallsync)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        
                        Canvas_Loading.Visibility = Visibility.Visible;
                        story.Begin();
                    }
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ItemType == "T17")
                {
                    if (Button_Apply.IsFocused == true)
                    {
                        bPerKeySave = true;
                    }
                    PerKey_Button_Cancel.IsEnabled = false;
                    DataCenter.bModified_PerKey = false;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                    if (!bleaveallsync)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Canvas_Loading.Visibility = Visibility.Visible;  story.Begin();
                    }
                }
            }
            // This check runs whether or not all-sync is on. If the selected style's text equals
            // the StringLabelDirector resource, the per-key flag is cleared and UI unlock is sent.
            if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                if (ComboBox_Style.SelectedIndex > -1 && ComboBox_Style.Items[ComboBox_Style.SelectedIndex] != null && ComboBox_Style.Items[ComboBox_Style.SelectedIndex].ToString() == (string)MainData.main_entry.TryFindResource("StringLabelDirector"))
                {
                    DataCenter.bModified_PerKey = false;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                    if (!bleaveallsync)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                        
                    Canvas_Loading.Visibility = Visibility.Visible; story.Begin();

                }}
            }

            //20230330 Disabled Voicemod front-end aiRGB audio in LED activity 
            DisabledVoicemod();
            try
            {
                // When the AI engine reports true, some buttons are handled: those with a listed
                // device string or an MB, SPB or VGA style whose sync box is checked. For each,
                // every part from iStartIndex for iCount entries gets LEDEffect set, and the sync
                // box is cleared. For example, start 4 and count 3 mark parts 4, 5 and 6. A button
                // matching both switches is handled by the first, and the second then sees it
                // unchecked.
                if (MainData.main_window.Check_AIEngine_Status() == true)
                {
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonArray[i] != null)
                        {
                            switch (StackButtonArray[i].sMainDevice)
                            {
                                case "VID_1462&PID_1565":
                                case "VID_0DB0&PID_1605":
                                case "VID_1462&PID_1601":
                                case "VID_0DB0&PID_1801":
                                case "VID_0DB0&PID_1602":
                                case "VID_0DB0&PID_1604":
                                case "VID_0DB0&PID_2654":
                                case "VID_0DB0&PID_1606":
                                case "VID_0DB0&PID_1608":
                                case "VID_0DB0&PID_2633":
                                case "VID_1462&PID_1603":
                                case "VID_0DB0&PID_1607":

                                    if (StackButtonArray[i].SyncCheck.IsChecked == true)
                                    {
                                        int iStartIndex = StackButtonArray[i].iStartIndex;
                                        for (int k = 0; k < StackButtonArray[i].iCount; k++)
                                        {
                                            MainData.List_PartItem[iStartIndex].LEDEffect = true;
                                            iStartIndex++;
                                        }
                                        StackButtonArray[i].SyncCheck.IsChecked = false;
                                    }
                                    break;
                            }

                            switch (StackButtonArray[i].ButtonStyle)
                            {
                                case "Style_Button_MB":
                                case "Style_Button_SPB":
                                case "Style_Button_VGA":
                                    if (StackButtonArray[i].SyncCheck.IsChecked == true)
                                    {
                                        int iStartIndex = StackButtonArray[i].iStartIndex;
                                        for (int k = 0; k < StackButtonArray[i].iCount; k++)
                                        {
                                            MainData.List_PartItem[iStartIndex].LEDEffect = true;
                                            iStartIndex++;
                                        }
                                        StackButtonArray[i].SyncCheck.IsChecked = false;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, and Apply carries on.
                MainData.LogMessage.WriteErrLog("Button_Apply_Click Check AI Engine Error : " + ex.ToString());
            }

            try
            {
                // The cycle number comes from the V2 textbox while its basic page is visible, and
                // from the main textbox otherwise. Empty or non-numeric text makes Convert throw,
                // so the catch uses 100.
                if (JargbV2_SettingPage_Basic.Visibility == Visibility.Visible)
                {
                    Apply_CycleNumber = Convert.ToInt32(JargbV2_tbxCycleNumber.Text);
                }
                else
                {
                    Apply_CycleNumber = Convert.ToInt32(tbxCycleNumber.Text);
                }
            }
            catch
            {
                Apply_CycleNumber = 100;
            }

            // Runs on the UI thread before the background task starts.
            UpdateAllSyncChanReg();

            // Everything from here runs off the UI thread. Every control change inside goes
            // through Dispatcher.BeginInvoke.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (bProfileSelectChanged)
                    {
                        // The value is cleared first, then rewritten as the parts' Index values
                        // joined by commas. Indexes 0, 1 and 2 give "0,1,2". The trailing comma is
                        // trimmed, and an empty list leaves "".
                        MainData.SetRegKey("LED", "ML_UI_ApplyProfile", "", RegistryValueKind.String);

                        string st = "";
                        for (int i = 0; i < MainData.List_PartItem.Count; i++)
                        {
                            st += MainData.List_PartItem[i].Index + ",";
                        }
                        if (st.Length > 0)
                            st=st.Substring(0, st.Length - 1);

                        MainData.SetRegKey("LED", "ML_UI_ApplyProfile", st, RegistryValueKind.String);

                        // ML3.cfg is saved only when all-sync is off. The thread then waits
                        // AllDelayTime in either case.
                        if (!bAllSyncSwitchChecked)
                        {
                            SaveProfile("ML3.cfg", false);
                        }
                        Thread.Sleep(AllDelayTime);
                    }

                   

                    // The switch is cleared on the UI thread, then the worker polls the registry
                    // value every 50 ms until it reads empty. The poll gives up once iDelayCount
                    // passes 140, so there are at most 141 waits, about 7 seconds.
                    if (bRazerSwitchChecked)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            CheckBox_EnableSwitch.IsChecked = false;
                            bRazerSwitchChecked = false;
                        }));
                        int iDelayCount = 0;
                        while ((MainData.GetRegKey("LED", "RazerGameSense") != "") && (iDelayCount <= 140))
                        {
                            Thread.Sleep(50);
                            iDelayCount++;
                        }
                    }
                    // Runs last, after any profile write and the registry wait.
                    SynchronizeApplyData();

                    
                }
                catch
                {
                    // Any exception ends the task body here; the finally block still queues the UI
                    // restore.
                    return;
                }
                finally
                {
                    // Apply is re-enabled first, then some cases below disable it again, after
                    // SynchronizeApplyData has finished.
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        Button_Apply.IsEnabled = true;
                        if (CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
                        {

                            // The tag is matched by substring. If the selected part has LEDEffect
                            // set, Apply stays disabled. For the DDD1 device string, the gamepad
                            // settings are saved on the UI thread.
                            if (CurrentPartTag.Contains("VID_1462&PID_1565") ||
                                CurrentPartTag.Contains("VID_1462&PID_1601") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_1602") ||
                                CurrentPartTag.Contains("VID_1462&PID_1603") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_1607") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_1604") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_1606") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_1608") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_2633") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_1801") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_2654") ||
                                CurrentPartTag.Contains(Class_26Zone.DeviceID) ||
                                CurrentPartTag.Contains("VID_0DB0&PID_0D51") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_0D5B") ||
                                CurrentPartTag.Contains(Class_VERSA300Elite.DeviceID) ||
                                CurrentPartTag.Contains(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID) ||
                                CurrentPartTag.Contains("VID_0DB0&PID_40C1") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_4C42") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_EA38") ||
                                CurrentPartTag.Contains("VID_1462&PID_3FA4") ||
                                CurrentPartTag.Contains("VID_0DB0&PID_DDD1") ||
                                CurrentPartTag.Contains(Class_STRIKE_PRO_WIRELESS.DeviceID) || CurrentPartTag.Contains(Class_STRIKE_700_WIRELESS_8K_HE.DeviceID) ||
                                CurrentPartTag.Contains(Class_VERSA_PRO_WIRELESS.DeviceID) || CurrentPartTag.Contains(Class_VERSA_300_WIRELESS_8K.DeviceID))
                            {
                                if (MainData.List_PartItem[CurrentPartIndex].LEDEffect == true)
                                    Button_Apply.IsEnabled = false;

                                if (CurrentPartTag.Contains("VID_0DB0&PID_DDD1"))
                                {                                    
                                        Multimedia.Device_Gamepad.Save();
                                }
                            }

                            // A NUC126_MB800 part with LEDEffect set keeps Apply disabled unless
                            // its ShowName contains "JARGB_V2_" or "EZ Conn".
                            if (MainData.List_PartItem[CurrentPartIndex].Chipest != null &&
                                 MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800 &&
                                 MainData.List_PartItem[CurrentPartIndex].LEDEffect == true)
                            {
                                if (MainData.List_PartItem[CurrentPartIndex].ShowName.Contains("JARGB_V2_") == false &&
                                    MainData.List_PartItem[CurrentPartIndex].ShowName.Contains("EZ Conn") == false)
                                {
                                    Button_Apply.IsEnabled = false;
                                    DataCenter.bModified_PerKey = false;
                                }
                            } 
                            else if (MainData.List_PartItem[CurrentPartIndex].Chipest != null && 
                                 (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE10 || MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NV5))
                            {
                                // ITE10 or NV5 parts, and T16 or T17 item types below, keep Apply
                                // disabled and clear per-key state only when all-sync is off.
                                if (bAllSyncSwitchChecked == false)
                                {
                                    Button_Apply.IsEnabled = false;
                                    DataCenter.bModified_PerKey = false;
                                }
                               }                                
                            else if (MainData.List_PartItem[CurrentPartIndex].ItemType == "T16" && bAllSyncSwitchChecked == false)
                            {
                                Button_Apply.IsEnabled = false;
                                DataCenter.bModified_PerKey = false;
                            } 
                            else if(MainData.List_PartItem[CurrentPartIndex].ItemType == "T17" && bAllSyncSwitchChecked == false)
                            {
                                Button_Apply.IsEnabled = false;
                                DataCenter.bModified_PerKey = false;
                            }
                            

                        }

                        // Clearing bProfileSelectChanged means the next Apply skips the profile
                        // registry write unless a profile change sets it again.
                        bButtonApply_Click = false;
                        bProfileSelectChanged = false;

                        // This uses MainData.main_window's animation and loading canvas, then
                        // hides the mask shown at the start of Apply.
                        MainData.main_window.story.Stop();
                        MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;

                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));

                }
            });
        }
        #endregion
    }
    
}
