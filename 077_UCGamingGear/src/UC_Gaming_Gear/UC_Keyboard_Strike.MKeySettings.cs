/*
 * Drives part of the Strike keyboard settings page. It loads the layout picture that matches the
 * device language and the chosen layout combo box, switches the command panel between the Keys and
 * Power categories, and locks or unlocks editing controls together with an overlay border. For
 * each of the three M keys, a change in its mode combo box writes values into the shared
 * Device_Keyboard_Strike object's MacroIndexArray and ButtonData, then shows either the macro
 * editor or the app-shortcut canvas. An app-shortcut path comes either from a file dialog or from
 * a per-profile text file. The save button then, for each key, clears old macro slots, calls
 * SetMKey or SetMacroIndex, rewrites that text file with all three paths, and finally calls Save
 * on the device object. The fields M1_AppPath, M2_AppPath, M3_AppPath, controlbycode and
 * Ischeckboxshow are shared by these handlers, so a path picked in the dialog reaches the file
 * only when the save handler runs.
 */
using static UC_Gaming_Gear.Class_Keyboard_PELRAVELProtocol;
using CommonAPI;
using Microsoft.Win32;
using RawInput_dll;
using System;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Threading;
using HidSharp;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : System.Windows.Controls.UserControl
    {
        #region Method

        /// <summary>
        /// 被選擇時發生。
        /// </summary>
        private void ComboBox_Language_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Any failure while building or loading the picture is caught below and logged.
            // Because Source is assigned only after EndInit succeeds, a missing picture file
            // leaves the previously shown layout image in place.
            try
            {
                // Any change of layout language first unchecks the macro-record check box, so
                // recording is switched off whenever the layout picture is swapped.
                CheckBox_MacroRecord.IsChecked = false;

                // CacheOption and UriSource must be set between BeginInit and EndInit. A
                // BitmapImage rejects changes to these properties once initialisation has ended.
                var image = new BitmapImage();
                image.BeginInit();

                // The branch is chosen from the device's Language, not from which combo box raised
                // the event. US and KR share the 104-key picture set and the US combo box, and EU
                // uses the 105-key set and the EU combo box. Any other language value falls out of
                // the switch, and no picture changes.
                switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                {
                    case EnumLanguage.US:
                    case EnumLanguage.KR:
                        // Only the KB104_Normal and GearKBMouse keyboard types load a picture. For
                        // any other type, EndInit is never reached and the half-built image is
                        // dropped unused.
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.KB104_Normal:
                            case MainWindow.EnumKeyboardType.GearKBMouse:
                                // OnLoad reads the whole picture into memory at EndInit, so the
                                // image file is not held open afterwards.
                                image.CacheOption = BitmapCacheOption.OnLoad;

                                // The selected index picks the file: 0 US, 1 AR, 2 TC, 3 KR, 4 PS,
                                // 5 RU, 6 SC, 7 TH, 8 HB and 9 UA. For example, index 3 gives
                                // 104_KR_StrikePro.png. Any index outside 0–9, including -1 when
                                // nothing is selected, falls to the default US picture, the same
                                // as index 0.
                                switch (Strike_Pro_ComboBox_LanguageUS.SelectedIndex)
                                {
                                    case 0:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_US_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 1:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_AR_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 2:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_TC_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 3:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_KR_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 4:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_PS_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 5:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_RU_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 6:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_SC_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 7:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_TH_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 8:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_HB_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 9:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_UA_StrikePro.png", UriKind.Relative);
                                        break;
                                    default:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\104_US_StrikePro.png", UriKind.Relative);
                                        break;
                                }

                                // EndInit starts the load. With OnLoad, a missing or unreadable
                                // file throws here, so the catch logs it before Stretch or Source
                                // are touched.
                                image.EndInit();
                                // Fill stretches the picture to the control's size without keeping
                                // its aspect ratio.
                                Strike_Pro_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                Strike_Pro_US_png.Source = image;

                                break;
                        }

                        break;

                    case EnumLanguage.EU:
                        switch(DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.KB104_Normal:
                            case MainWindow.EnumKeyboardType.GearKBMouse:
                                image.CacheOption = BitmapCacheOption.OnLoad;

                                // The EU list has no case 0, so index 0 and any out-of-range
                                // index, including -1, show the UK 105-key picture. For example,
                                // index 4 gives 105_DE_StrikePro.png and index 12 gives
                                // 105_BE_StrikePro.png.
                                switch (Strike_Pro_ComboBox_LanguageEU.SelectedIndex)
                                {
                                    case 1:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_HU_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 2:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_NL_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 3:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_FR_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 4:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_DE_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 5:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_ES_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 6:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_TR_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 7:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_IT_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 8:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_CZ_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 9:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_PO_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 10:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_PT_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 11:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_ND_StrikePro.png", UriKind.Relative);
                                        break;
                                    case 12:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_BE_StrikePro.png", UriKind.Relative);
                                        break;
                                    default:
                                        image.UriSource = new System.Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\105_UK_StrikePro.png", UriKind.Relative);
                                        break;
                                }

                                // As in the US branch, a load failure throws here and the EU image
                                // keeps its old Source.
                                image.EndInit();
                                Strike_Pro_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                Strike_Pro_EU_png.Source = image;

                                break;
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                // The log entry records the exception's inner exception, source and message. The
                // handler then returns without showing anything to the user.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n" + "\tFunction : GM50LP_ALL_ComboBox_Language_SelectionChanged" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// 當選中時發生。
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // TryFindResource walks the control's resource chain and returns null instead of
            // throwing when the key is missing; in that case Text_ms falls back to its default
            // style.
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        /// <summary>
        /// 當選中時發生。
        /// </summary>
        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            // Together with the Checked handler above, this keeps Text_ms's look in step with the
            // delay-time radio button, switching it back to the normal style.
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        /// <summary>
        /// 設定 Border 是否可用
        /// </summary>
        private void SetBorder(bool result)
        {
            // True means busy: the overlay border is shown and the macro save and clear buttons
            // are disabled. False reverses all three. Hidden, unlike Collapsed, keeps the border's
            // layout space while it is invisible.
            if (result)
            {
                _Border.Visibility = Visibility.Visible; //防止錯誤發生
                Button_MacroSettingSave.IsEnabled = false;
                Button_MacroSettingClear.IsEnabled = false;
            }
            else
            {
                _Border.Visibility = Visibility.Hidden;
                Button_MacroSettingSave.IsEnabled = true;
                Button_MacroSettingClear.IsEnabled = true;
            }
        }

        /// <summary>
        /// 設定其他項目是否可用
        /// </summary>
        private void SetOthers(bool result)
        {
            // The flag has the same meaning as in SetBorder. True disables every control below,
            // and false re-enables the same set, so callers must pass matching true and false
            // calls to restore the page.
            if (result)
            {
                //===窗體模組===
                //Page1
                ProfileModule.IsEnabled = false;

                //Page2
                StackPanel_Disable_MacroRename.IsEnabled = false;

                //===系統功能&設定===
                Strike_Pro_ComboBox_LanguageUS.IsEnabled = false;
                // Both language combo boxes are locked together, because the picture handler above
                // reads one or the other depending on the device language.
                Strike_Pro_ComboBox_LanguageEU.IsEnabled = false;
                Button_Default.IsEnabled = false;

                //===腳本錄製模組===
                ProfileModule.Button_Rename.IsEnabled = false; //重新命名
                MacroModule.CheckBox_RenameMacro.IsEnabled = false; //巨集重新命名
            }
            else
            {
                //===窗體模組===
                //Page1
                ProfileModule.IsEnabled = true;

                //Page2
                StackPanel_Disable_MacroRename.IsEnabled = true;

                //===系統功能&設定===
                Strike_Pro_ComboBox_LanguageUS.IsEnabled = true;
                Strike_Pro_ComboBox_LanguageEU.IsEnabled = true;
                Button_Default.IsEnabled = true;

                //===腳本錄製模組===
                ProfileModule.Button_Rename.IsEnabled = true; //重新命名
                MacroModule.CheckBox_RenameMacro.IsEnabled = true; //巨集重新命名
            }

            // SetBorder is called last with the same flag, so the overlay and the save and clear
            // buttons always follow the rest; callers only need to call SetOthers.
            SetBorder(result);
        }
        #endregion
        #region Event

        private void Button_Test_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 按鍵類別選項選擇時發生。
        /// </summary>
        private void RadioButton_Keys_Checked(object sender, RoutedEventArgs e)
        {
            // Setting IsChecked on the radio buttons below raises their Checked handlers again.
            // The controlbycode flag makes those nested calls return at once, so the main-page and
            // POWER-page pairs are synced without recursion.
            if (controlbycode)
                return;

            controlbycode = true;
            // Both Keys buttons are checked and both Power buttons cleared, so whichever page's
            // button the user clicked, the other page shows the same choice.
            RadioButton_Keys.IsChecked = true;
            RadioButton_POWER_Keys.IsChecked = true;
            RadioButton_Power.IsChecked = false;
            RadioButton_POWER_Power.IsChecked = false;
            // The flag is cleared before the visibility work, which does not touch IsChecked and
            // so cannot re-enter these handlers.
            controlbycode = false;
            Canvas_POWER_Page.Visibility = Visibility.Hidden; //切換Power Toggle Keys

            //Command_Panel

            //Key類別
            Canvas_Commands_MainItem.Visibility = Visibility.Visible; //滑鼠設定區(按鍵類別 + 按鍵綁定)
            // Ischeckboxshow holds the macro-record check box visibility that
            // RadioButton_Power_Checked saved before hiding it. Reading it here restores the check
            // box and the macro-delay panel as they were before the switch to Power.
            if (Ischeckboxshow)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible; //按鍵模式
                StackPanel_Disable_MacroRename.Visibility = Visibility.Visible; //巨集緩存時間
            }
            else
            {
                CheckBox_MacroRecord.Visibility = Visibility.Hidden; //按鍵模式
                StackPanel_Disable_MacroRename.Visibility = Visibility.Hidden; //巨集緩存時間
            }
            Language_WrapPanel.Visibility = Visibility.Visible;
            Power_Hint_Button.Visibility = Visibility.Hidden;
            MacroModule.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// POWER 類別選項選擇時發生。
        /// </summary>
        private void RadioButton_Power_Checked(object sender, RoutedEventArgs e)
        {
            // Uses the same re-entry guard as the Keys handler, because the IsChecked changes
            // below raise Checked on the paired buttons.
            if (controlbycode)
                return;

            controlbycode = true;
            RadioButton_Keys.IsChecked = false;
            RadioButton_POWER_Keys.IsChecked = false;
            RadioButton_Power.IsChecked = true;
            RadioButton_POWER_Power.IsChecked = true;
            controlbycode = false;
            Canvas_POWER_Page.Visibility = Visibility.Visible; //切換Power Toggle Keys

            //Command_Panel

            //Power類別
            Canvas_Commands_MainItem.Visibility = Visibility.Hidden; //滑鼠設定區(按鍵類別 + 按鍵綁定)
            // Remembers whether the macro-record check box was visible before it is hidden, so
            // that going back to Keys shows it and the macro-delay panel again only if they were
            // shown before.
            if(CheckBox_MacroRecord.Visibility == Visibility.Visible)
            {
                Ischeckboxshow = true;
            }
            else
            {
                Ischeckboxshow = false;
            }
            CheckBox_MacroRecord.Visibility = Visibility.Hidden; //按鍵模式
            StackPanel_Disable_MacroRename.Visibility = Visibility.Hidden; //巨集緩存時間
            Language_WrapPanel.Visibility = Visibility.Hidden;
            Power_Hint_Button.Visibility = Visibility.Visible;
            MacroModule.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 保存宏設定。
        /// </summary>
        private void Button_MSettingSave_Click(object sender, RoutedEventArgs e)
        {
            //===M1===
            try
            {
                // Each of M1, M2 and M3 has its own try block, so a failure while saving one key
                // is logged and the remaining keys are still processed. Index 1 is the macro mode
                // and index 2 the app-shortcut mode, matching what the selection handlers below
                // show for each index.
                switch (ComboBox_M1_Setting.SelectedIndex)
                {
                    case 0:
                        // Contains is a quick test before the full scan. The loop visits the
                        // array's 33 entries and, for every slot holding 192, deletes the macro at
                        // that slot index and sets the slot to 255 so it no longer matches. For
                        // example, if slots 4 and 10 hold 192, DeleteMacro(4) and DeleteMacro(10)
                        // both run.
                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array.Contains((byte)192))
                        {
                            for (int i = 0; i < 33; i++)
                            {
                                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] == 192)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.DeleteMacro((byte)i);
                                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] = 255;
                                }
                            }
                        }

                        // The second argument equals what ComboBox_M1_Setting_SelectionChanged
                        // stores in ButtonData[0]: 192 for mode 0 here, and 196 for the
                        // app-shortcut mode below.
                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMKey(192, 192);
                        break;
                    case 1:
                        // The macro mode only calls SetMacroIndex; it does not run the
                        // slot-clearing scan first.
                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMacroIndex(30, 192);
                        break;
                    case 2:
                        // The app-shortcut mode runs the same scan as mode 0, clearing every slot
                        // that holds 192, before the path file is written.
                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array.Contains((byte)192))
                        {
                            for (int i = 0; i < 33; i++)
                            {
                                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] == 192)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.DeleteMacro((byte)i);
                                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] = 255;
                                }
                            }
                        }

                        // All three paths are written, not only M1's, so the line holds the
                        // current M1_AppPath, M2_AppPath and M3_AppPath in that order. The
                        // selection handlers read fields 0, 1 and 2 back from it. For example, M1
                        // "C:\A\x.exe", empty M2 and M3 "D:\y.lnk" give "C:\A\x.exe,,D:\y.lnk".
                        string text = M1_AppPath + "," + M2_AppPath + "," + M3_AppPath; //以","分割(LMR順序)
                        // The file name ends with the profile combo box index plus one, so index 0
                        // writes Strike_ProZero_Appshortcuts1. The selection handlers build the
                        // same name from Device_Keyboard_Strike.Profile + 1.
                        using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{ProfileModule.ComboBox_Profile.SelectedIndex + 1}", FileMode.OpenOrCreate))
                        {
                            // The writer writes through the FileStream. Closing it flushes the
                            // line to disk before the stream itself is closed.
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.WriteLine(text); //單行
                                sw.Close();
                            }
                            fs.Close();
                        }

                        // The device gets 196 for M1's app mode, the same value placed in
                        // ButtonData[0] when mode 2 was chosen.
                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMKey(192, 196);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The label passed to ErrorLogMessagePrint names the key and the step, so log
                // entries from the three blocks can be told apart.
                DataCenter._MainWindow.ErrorLogMessagePrint("M1 Setting Save", ex);
            }

            //===M2===
            try
            {
                // Mirrors the M1 block for M2: 193 is both the slot marker and the SetMKey value,
                // 31 goes to SetMacroIndex, and app mode sends 197.
                switch (ComboBox_M2_Setting.SelectedIndex)
                {
                    case 0:
                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array.Contains((byte)193))
                        {
                            for (int i = 0; i < 33; i++)
                            {
                                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] == 193)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.DeleteMacro((byte)i);
                                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] = 255;
                                }
                            }
                        }

                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMKey(193, 193);
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMacroIndex(31, 193);
                        break;
                    case 2:
                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array.Contains((byte)193))
                        {
                            for (int i = 0; i < 33; i++)
                            {
                                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] == 193)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.DeleteMacro((byte)i);
                                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] = 255;
                                }
                            }
                        }

                        // M2 rewrites the same file with all three paths. When several keys are in
                        // app mode, the file is written once per such key with the same line.
                        string text = M1_AppPath + "," + M2_AppPath + "," + M3_AppPath; //以","分割(LMR順序)
                        using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{ProfileModule.ComboBox_Profile.SelectedIndex + 1}", FileMode.OpenOrCreate))
                        {
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.WriteLine(text); //單行
                                sw.Close();
                            }
                            fs.Close();
                        }

                        // The device gets 197 for M2's app mode, matching the ButtonData[1] value
                        // set by the M2 selection handler.
                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMKey(193, 197);
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M2 Setting Save", ex);
            }

            //===M3===
            try
            {
                // Mirrors the M1 block for M3: 194 is the slot marker and SetMKey value, 32 goes
                // to SetMacroIndex, and app mode sends 198.
                switch (ComboBox_M3_Setting.SelectedIndex)
                {
                    case 0:
                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array.Contains((byte)194))
                        {
                            for (int i = 0; i < 33; i++)
                            {
                                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] == 194)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.DeleteMacro((byte)i);
                                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] = 255;
                                }
                            }
                        }

                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMKey(194, 194);
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMacroIndex(32, 194);
                        break;
                    case 2:
                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array.Contains((byte)194))
                        {
                            for (int i = 0; i < 33; i++)
                            {
                                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] == 194)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.DeleteMacro((byte)i);
                                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] = 255;
                                }
                            }
                        }

                        // Same shared line as the M1 and M2 blocks, so whichever block writes last
                        // leaves the file with identical content.
                        string text = M1_AppPath + "," + M2_AppPath + "," + M3_AppPath; //以","分割(LMR順序)
                        using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{ProfileModule.ComboBox_Profile.SelectedIndex + 1}", FileMode.OpenOrCreate))
                        {
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.WriteLine(text); //單行
                                sw.Close();
                            }
                            fs.Close();
                        }

                        DataCenter._MainWindow.Device_Keyboard_Strike.SetMKey(194, 198);
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M3 Setting Save", ex);
            }

            // Save runs once, after all three keys, even when some blocks threw and were only
            // logged.
            DataCenter._MainWindow.Device_Keyboard_Strike.Save();
        }

        /// <summary>
        /// M1設定模式改變時發生。
        /// </summary>
        private void ComboBox_M1_Setting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Mode 0 hides both the macro editor and the app-shortcut canvas, resets
                // MacroIndexArray[29] to 255 and puts 192 in ButtonData[0]. These values live on
                // the shared device object until the save handler runs.
                if (ComboBox_M1_Setting.SelectedIndex == 0)
                {
                    M1_Macro_Editor.Visibility = Visibility.Hidden;
                    Canvas_M1_APPShortcuts.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[29] = 255;
                    DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[0] = 192;
                }
                else if (ComboBox_M1_Setting.SelectedIndex == 1) //宏設定頁面顯示
                {
                    M1_Macro_Editor.Visibility = Visibility.Visible;
                    Canvas_M1_APPShortcuts.Visibility = Visibility.Hidden;
                    // In macro mode only MacroIndexArray[29] changes, to 192; ButtonData[0] keeps
                    // whatever value it held before.
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[29] = 192;
                }
                else //應用程式捷徑頁面顯示
                {
                    //讀取值
                    if (File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1}"))
                    {
                        // Only the first line of the shortcut file is read. If the file does not
                        // exist, this block is skipped and M1_AppPath and the label keep their
                        // earlier values.
                        string text = "";
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1}"))
                        {
                            text = sr.ReadLine();
                            sr.Close();
                        }

                        // Field 0 belongs to M1. For example, the line "C:\Apps\tool.exe,," gives
                        // value[0] "C:\Apps\tool.exe" and the label "tool.exe". An empty file
                        // makes ReadLine return null, so Split throws; the catch logs it before
                        // the canvas is shown.
                        string[] value = text.Split(',');
                        if (string.IsNullOrEmpty(value[0]))
                        {
                            // An empty first field puts a fixed default label into both M1_AppPath
                            // and the text block. That label is then what a later save writes back
                            // into the file.
                            M1_AppPath = "PELRAVEL Center";
                            TextBlock_M1_APPShortcuts.Text = M1_AppPath;
                        }
                        else
                        {
                            M1_AppPath = value[0];
                            // Only the part after the last backslash is shown, while the full path
                            // stays in M1_AppPath. A value without a backslash is shown whole.
                            string[] split = value[0].Split('\\');
                            TextBlock_M1_APPShortcuts.Text = split[split.Length - 1];
                        }
                    }

                    // The app canvas is shown even when no file exists. MacroIndexArray[29] then
                    // returns to 255 and ButtonData[0] becomes 196, the value the save handler
                    // passes to SetMKey for app mode.
                    Canvas_M1_APPShortcuts.Visibility = Visibility.Visible;
                    M1_Macro_Editor.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[29] = 255;
                    DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[0] = 196;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M1 Setting SelectionChanged", ex);
            }
        }

        /// <summary>
        /// M1 APP選擇按下左鍵時發生
        /// </summary>
        private void Button_M1_APPShortcutsSelect_Click(object sender, RoutedEventArgs e)
        {
            // The filter string is pairs of display name and pattern separated by '|'. The first
            // pair, exe, is the one selected when the dialog opens.
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "exe|*.exe|Link|*.lnk|URL|*.url|PDF|*.pdf|GIF|*.gif|TXT|*.txt|CSV|*.csv|Excel|*.xlsx|Word|*.docx|MP3|*.mp3|MP4|*.mp4|WAV|*.wav|ZIP|*.zip|RAR|*.rar"
            };
            openFileDialog.Multiselect = false;
            // ShowDialog returns a nullable bool, so comparing it with true treats both cancel
            // (false) and null as no choice.
            if ((openFileDialog.ShowDialog() == true))
            {
                // Only an existing file updates M1_AppPath and the label. Nothing is written to
                // the shortcut file until the save button runs.
                if (File.Exists(openFileDialog.FileName))
                {
                    string Result = File.ReadAllText(openFileDialog.FileName);
                    M1_AppPath = openFileDialog.FileName;
                    string[] value = openFileDialog.FileName.Split('\\');
                    // For example, "D:\Games\launcher.exe" splits on backslashes and shows
                    // "launcher.exe".
                    TextBlock_M1_APPShortcuts.Text = value[value.Length - 1];
                }
            }
        }

        /// <summary>
        /// M2設定模式改變時發生。
        /// </summary>
        private void ComboBox_M2_Setting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same pattern as M1, but on MacroIndexArray[30] and ButtonData[1], with 193 for
                // mode 0 and macro mode and 197 for app mode.
                if (ComboBox_M2_Setting.SelectedIndex == 0)
                {
                    M2_Macro_Editor.Visibility = Visibility.Hidden;
                    Canvas_M2_APPShortcuts.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[30] = 255;
                    DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[1] = 193;
                }
                else if (ComboBox_M2_Setting.SelectedIndex == 1) //宏設定頁面顯示
                {
                    M2_Macro_Editor.Visibility = Visibility.Visible;
                    Canvas_M2_APPShortcuts.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[30] = 193;
                }
                else //應用程式捷徑頁面顯示
                {
                    //讀取值
                    if (File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1}"))
                    {
                        string text = "";
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1}"))
                        {
                            text = sr.ReadLine();
                            sr.Close();
                        }

                        // Field 1 belongs to M2. A line with only one field, such as "C:\x.exe",
                        // makes value[1] throw; the catch logs it, and the canvas visibility stays
                        // as it was.
                        string[] value = text.Split(',');
                        if (string.IsNullOrEmpty(value[1]))
                        {
                            // An empty second field gives M2 the same fixed default label that M1
                            // uses.
                            M2_AppPath = "PELRAVEL Center";
                            TextBlock_M2_APPShortcuts.Text = M2_AppPath;
                        }
                        else
                        {
                            M2_AppPath = value[1];
                            string[] split = value[1].Split('\\');
                            TextBlock_M2_APPShortcuts.Text = split[split.Length - 1];
                        }
                    }

                    // As for M1, the canvas is shown even without a file, and ButtonData[1]
                    // becomes 197.
                    Canvas_M2_APPShortcuts.Visibility = Visibility.Visible;
                    M2_Macro_Editor.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[30] = 255;
                    DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[1] = 197;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M2 Setting SelectionChanged", ex);
            }
        }

        /// <summary>
        /// M2 APP選擇按下左鍵時發生
        /// </summary>
        private void Button_M2_APPShortcutsSelect_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "exe|*.exe|Link|*.lnk|URL|*.url|PDF|*.pdf|GIF|*.gif|TXT|*.txt|CSV|*.csv|Excel|*.xlsx|Word|*.docx|MP3|*.mp3|MP4|*.mp4|WAV|*.wav|ZIP|*.zip|RAR|*.rar"
            };
            openFileDialog.Multiselect = false;
            // The same dialog handling as M1, but the result is stored only in M2_AppPath and its
            // label.
            if ((openFileDialog.ShowDialog() == true))
            {
                if (File.Exists(openFileDialog.FileName))
                {
                    string Result = File.ReadAllText(openFileDialog.FileName);
                    M2_AppPath = openFileDialog.FileName;
                    string[] value = openFileDialog.FileName.Split('\\');
                    TextBlock_M2_APPShortcuts.Text = value[value.Length - 1];
                }
            }
        }

        /// <summary>
        /// M3設定模式改變時發生。
        /// </summary>
        private void ComboBox_M3_Setting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same pattern as M1, but on MacroIndexArray[31] and ButtonData[2], with 194 for
                // mode 0 and macro mode and 198 for app mode.
                if (ComboBox_M3_Setting.SelectedIndex == 0)
                {
                    M3_Macro_Editor.Visibility = Visibility.Hidden;
                    Canvas_M3_APPShortcuts.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[31] = 255;
                    DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[2] = 194;
                }
                else if (ComboBox_M3_Setting.SelectedIndex == 1) //宏設定頁面顯示
                {
                    M3_Macro_Editor.Visibility = Visibility.Visible;
                    Canvas_M3_APPShortcuts.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[31] = 194;
                }
                else //應用程式捷徑頁面顯示
                {
                    //讀取值
                    if (File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1}"))
                    {
                        string text = "";
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + $"{DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1}"))
                        {
                            text = sr.ReadLine();
                            sr.Close();
                        }

                        // Field 2 belongs to M3. A line with fewer than three fields, such as
                        // "a,b", makes value[2] throw; the catch logs it before the canvas is
                        // shown.
                        string[] value = text.Split(',');
                        if (string.IsNullOrEmpty(value[2]))
                        {
                            M3_AppPath = "PELRAVEL Center";
                            TextBlock_M3_APPShortcuts.Text = M3_AppPath;
                        }
                        else
                        {
                            M3_AppPath = value[2];
                            string[] split = value[2].Split('\\');
                            TextBlock_M3_APPShortcuts.Text = split[split.Length - 1];
                        }
                    }

                    // As for M1, the canvas is shown even without a file, and ButtonData[2]
                    // becomes 198.
                    Canvas_M3_APPShortcuts.Visibility = Visibility.Visible;
                    M3_Macro_Editor.Visibility = Visibility.Hidden;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[31] = 255;
                    DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[2] = 198;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M3 Setting SelectionChanged", ex);
            }
        }

        /// <summary>
        /// M3 APP選擇按下左鍵時發生
        /// </summary>
        private void Button_M3_APPShortcutsSelect_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "exe|*.exe|Link|*.lnk|URL|*.url|PDF|*.pdf|GIF|*.gif|TXT|*.txt|CSV|*.csv|Excel|*.xlsx|Word|*.docx|MP3|*.mp3|MP4|*.mp4|WAV|*.wav|ZIP|*.zip|RAR|*.rar"
            };
            openFileDialog.Multiselect = false;
            // The same dialog handling as M1, but the result is stored only in M3_AppPath and its
            // label.
            if ((openFileDialog.ShowDialog() == true))
            {
                if (File.Exists(openFileDialog.FileName))
                {
                    string Result = File.ReadAllText(openFileDialog.FileName);
                    M3_AppPath = openFileDialog.FileName;
                    string[] value = openFileDialog.FileName.Split('\\');
                    TextBlock_M3_APPShortcuts.Text = value[value.Length - 1];
                }
            }
        }

        /// <summary>
        /// 設定Macro Module的combobox的位置
        /// </summary>
        private void SetMacrocomboboxPlace(int placenumber)
        {
            // There are two fixed margin sets for the macro module's switch combo box, rename
            // check box and rename text box, and only the left margin varies. Any value other than
            // 0 or 1 leaves the current margins unchanged.
            switch (placenumber)
            {
                case 0:
                    {
                        // Layout 0 indents the switch combo box by 30 and the rename text box by
                        // 45.
                        MacroModule.ComboBox_MacroSwitch.Margin = new Thickness(30, 0, 0, 0);
                        MacroModule.CheckBox_RenameMacro.Margin = new Thickness(20, 0, 0, 0);
                        MacroModule.TextBox_RenameMacro.Margin = new Thickness(45, 0, 0, 0);
                        break;
                    }
                case 1:
                    {
                        // Layout 1 puts the switch combo box flush left and the rename text box at
                        // 15; the check box keeps 20 in both layouts.
                        MacroModule.ComboBox_MacroSwitch.Margin = new Thickness(0, 0, 0, 0);
                        MacroModule.CheckBox_RenameMacro.Margin = new Thickness(20, 0, 0, 0);
                        MacroModule.TextBox_RenameMacro.Margin = new Thickness(15, 0, 0, 0);
                        break;
                    }
            }
        }
        #endregion
    }
}
