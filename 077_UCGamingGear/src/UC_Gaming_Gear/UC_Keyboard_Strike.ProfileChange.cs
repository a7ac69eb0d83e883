/*
 * Reloads the Strike keyboard editor for the profile chosen in the profile combo box. It sends a
 * pre-sync command for STRIKEPRO models, switches the device to the selected profile and re-reads
 * button, M-key, scroll, LED-sleep and low-battery data. It then resets the editing panel to the
 * macro view for the current layout and loads or creates the per-profile app-shortcut file. All
 * WPF control access is marshalled through Dispatcher.Invoke, while device reads run in sequence
 * on the calling thread. Profilechange stays raised while the reload runs, and failures are logged
 * before the loading popup is hidden.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static System.Windows.Visibility;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_Strike
    {
        /// <summary>
        /// Called when the profile changes. The work runs in a fixed order: device profile switch,
        /// then data reads, then UI refresh, then the shortcut file. The UI refresh reads device
        /// fields such as Language and MacroNumber, so it must follow the reads.
        /// </summary>
        private void ChangeProfile()
        {
            try
            {
                // While bReset is set the method does nothing at all: no device traffic, and
                // Profilechange is not raised.
                if (bReset) return;

                // Raised for the whole reload and cleared at the end of the success path, so other
                // members can check it to see that a profile load is in progress.
                Profilechange = true;

                // Only the two STRIKEPRO keyboard types get the pre-sync LED command, each with
                // its own argument string. Every other type goes straight to the profile switch.
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "B231");
                        break;
                    case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "1620");
                        break;
                    default:
                        break;
                }

                // The combo box is a WPF control, so it is read on the UI thread. The device calls
                // outside these Invoke blocks run on whatever thread called ChangeProfile.
                Dispatcher.Invoke(() =>
                {
                    // Profile keeps the zero-based index, but SetProfile receives a one-based
                    // number. For example, SelectedIndex 2 stores Profile = 2 and sends
                    // SetProfile(3). With no selection (-1), Convert.ToByte throws here and the
                    // outer catch logs it.
                    DataCenter._MainWindow.Device_Keyboard_Strike.Profile = Convert.ToByte(ProfileModule.ComboBox_Profile.SelectedIndex);
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetProfile(Convert.ToByte(ProfileModule.ComboBox_Profile.SelectedIndex + 1));
                });

                // Index runs from 1 to 33, which covers MacroKeyIndexReal_Array slots 0 to 32, one
                // GetButtonData call per button number.
                for (int Index = 1; Index < 34; Index++)
                {
                    // The slot is cleared before the button is re-read, so no entry from the
                    // previous profile survives unless the new read writes one.
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[Index - 1] = 0;

                    DataCenter._MainWindow.Device_Keyboard_Strike.GetButtonData(Index);
                }

                // The M-key and scroll-button reads happen only when UCLoad is false. The same
                // flag later gates the macro-selection refresh and hiding of the loading popup.
                if (!UCLoad)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.GetMKey(192);
                    DataCenter._MainWindow.Device_Keyboard_Strike.GetMKey(193);
                    DataCenter._MainWindow.Device_Keyboard_Strike.GetMKey(194);
                    DataCenter._MainWindow.Device_Keyboard_Strike.GetScrollbutton();
                }

                // The sleep-mode value is fetched first on the calling thread, and the UI thread
                // then only copies the cached LEDSleepMode into the checkbox.
                DataCenter._MainWindow.Device_Keyboard_Strike.GetLEDSleepMode();
                Dispatcher.Invoke(() => //為了讓lock系統選項不相互影響
                {
                    // bLEDSleepModeSelf is true only for the duration of this programmatic
                    // IsChecked assignment, so code reacting to the checkbox change can see that
                    // the value came from the device rather than from a click.
                    bLEDSleepModeSelf = true;
                    // Only the value 0x01 checks the box; any other byte leaves it unchecked.
                    CheckBox_LEDSleepMode.IsChecked = DataCenter._MainWindow.Device_Keyboard_Strike.LEDSleepMode == 0x01;
                    bLEDSleepModeSelf = false;
                });

                GetLowBatteryOSD();


                Dispatcher.Invoke(() =>
                {
                    // When the power page is showing, the macro editing panel is left untouched.
                    // Otherwise the panel is forced back to macro mode: the macro save button,
                    // step canvas, macro module and record checkbox are shown, the M-key and
                    // scroll setting canvases and their save/default buttons are hidden, and macro
                    // recording is disabled.
                    if (Canvas_POWER_Page.Visibility != System.Windows.Visibility.Visible)
                    {
                        SetBorder(true);
                        CheckBox_MacroRecord.IsEnabled = false;

                        //更改Edit紐選擇欲儲存模式時隱藏
                        Button_Default.Visibility = System.Windows.Visibility.Visible;
                        Button_M_Scroll_Default.Visibility = System.Windows.Visibility.Hidden;
                        Button_MSettingSave.Visibility = System.Windows.Visibility.Hidden;

                        Button_MacroSettingSave.Visibility = System.Windows.Visibility.Visible;
                        Button_ScrollSettingSave.Visibility = System.Windows.Visibility.Hidden;
                        Button_M_MacroSettingSave.Visibility = System.Windows.Visibility.Hidden;

                        CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Visible;
                        StackPanel_Disable_MacroRename.Visibility = System.Windows.Visibility.Visible;
                        Canvas_Step.Visibility = System.Windows.Visibility.Visible;
                        MacroModule.Visibility = System.Windows.Visibility.Visible;

                        Canvas_M_Setting.Visibility = System.Windows.Visibility.Hidden;
                        Canvas_Scroll_Setting.Visibility = System.Windows.Visibility.Hidden;
                    }



                    RadioButtonList();

                    try
                    {
                        // The same power-page check guards the layout-specific reset. Only the
                        // selector highlight differs between the layouts, and each layout has its
                        // own set of named controls.
                        if (Canvas_POWER_Page.Visibility != System.Windows.Visibility.Visible)
                        {
                            // US and KR share one set of controls, while EU and JP each have their
                            // own. A language not listed, or a keyboard type other than the two
                            // STRIKEPRO types, leaves the selector visuals unchanged.
                            switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                            {
                                case UC_Gaming_Gear.Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                                case UC_Gaming_Gear.Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                                    switch (DataCenter._MainWindow.KeyboardType)
                                    {
                                        case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                                        case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:

                                            // In every layout branch, the scroll selector gets a
                                            // transparent fill with a black stroke and the MArea
                                            // selector is made fully transparent. The scroll and
                                            // shortcut labels, lines and circles are all set to
                                            // the grey 0x55,0x5E,0x6B, so neither mode looks
                                            // selected.
                                            Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                            Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));

                                            Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                            Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                            Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));

                                            Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                            //切換至Marea.時隱藏,模式本就有各自的Edit紐為了統一將Edit紐都改成唯一的Edit紐3，3是共用欸,以下EU,JP都一樣
                                            IsShortcuts = false;
                                            Canvas_Scroll_Setting.Visibility = System.Windows.Visibility.Hidden;
                                            Button_M_Scroll_Default.Visibility = System.Windows.Visibility.Hidden;
                                            Button_ScrollSettingSave.Visibility = System.Windows.Visibility.Hidden;

                                            Button_MacroSettingSave.Visibility = System.Windows.Visibility.Visible;

                                            Canvas_Step.Visibility = System.Windows.Visibility.Visible;
                                            MacroModule.Visibility = System.Windows.Visibility.Visible;

                                            CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Visible;
                                            StackPanel_Disable_MacroRename.Visibility = System.Windows.Visibility.Visible;
                                            Button_Default.Visibility = System.Windows.Visibility.Visible;
                                            Canvas_M_Setting.Visibility = System.Windows.Visibility.Hidden;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case UC_Gaming_Gear.Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                                    switch (DataCenter._MainWindow.KeyboardType)
                                    {
                                        case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                                        case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:

                                            Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                            Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));

                                            Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                            Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                            Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));

                                            Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                            //切換至Marea.時隱藏,模式本就有各自的Edit紐為了統一將Edit紐都改成唯一的Edit紐3，3是共用欸
                                            IsShortcuts = false;
                                            Canvas_Scroll_Setting.Visibility = System.Windows.Visibility.Hidden;
                                            Button_M_Scroll_Default.Visibility = System.Windows.Visibility.Hidden;
                                            Button_ScrollSettingSave.Visibility = System.Windows.Visibility.Hidden;

                                            Button_MacroSettingSave.Visibility = System.Windows.Visibility.Visible;

                                            Canvas_Step.Visibility = System.Windows.Visibility.Visible;
                                            MacroModule.Visibility = System.Windows.Visibility.Visible;

                                            CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Visible;
                                            StackPanel_Disable_MacroRename.Visibility = System.Windows.Visibility.Visible;
                                            Button_Default.Visibility = System.Windows.Visibility.Visible;
                                            Canvas_M_Setting.Visibility = System.Windows.Visibility.Hidden;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                                    switch (DataCenter._MainWindow.KeyboardType)
                                    {
                                        case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
                                        case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:

                                            Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                            Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));

                                            Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                            Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                            Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));

                                            Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                            //切換至Marea.時隱藏,模式本就有各自的Edit紐為了統一將Edit紐都改成唯一的Edit紐3，3是共用欸
                                            IsShortcuts = false;
                                            Canvas_Scroll_Setting.Visibility = System.Windows.Visibility.Hidden;
                                            Button_M_Scroll_Default.Visibility = System.Windows.Visibility.Hidden;
                                            Button_ScrollSettingSave.Visibility = System.Windows.Visibility.Hidden;

                                            Button_MacroSettingSave.Visibility = System.Windows.Visibility.Visible;

                                            Canvas_Step.Visibility = System.Windows.Visibility.Visible;
                                            MacroModule.Visibility = System.Windows.Visibility.Visible;

                                            CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Visible;
                                            StackPanel_Disable_MacroRename.Visibility = System.Windows.Visibility.Visible;
                                            Button_Default.Visibility = System.Windows.Visibility.Visible;
                                            Canvas_M_Setting.Visibility = System.Windows.Visibility.Hidden;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                    }
                    catch (Exception er)
                    {
                        // A failure in the layout reset is logged with its own tag and then
                        // swallowed. The UCLoad block below still runs, so the loading popup is
                        // still hidden.
                        DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : ChangeProfile - Return Macro UI\n\tInnerException : " + er.InnerException + "\n\tSource : " + er.Source + "\n\tMessage : " + er.Message + "\n");
                    }
                    if (!UCLoad)
                    {
                        //Loading Complete...
                        MacroModule.ComboBox_MacroSwitch.SelectedIndex = -1;
                        // Setting -1 first makes the following assignment a real selection change
                        // even when the index already equals MacroNumber - 1, because WPF raises
                        // SelectionChanged only when the index actually changes. For example,
                        // MacroNumber 1 selects index 0, and MacroNumber 0 leaves nothing
                        // selected.
                        MacroModule.ComboBox_MacroSwitch.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1;
                        // On this path the loading popup is hidden only after the macro combo box
                        // has been refreshed.
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                    }
                });

                // GearPath is joined by plain concatenation, so it must already end with a path
                // separator for the folder to be found under it.
                if (Directory.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero"))
                {
                    //修正移動視窗導致應用程式崩潰
                    Dispatcher.Invoke(() =>
                    {
                        // The file name ends in the one-based profile number with no extension.
                        // For example, SelectedIndex 0 gives
                        // "Strike_ProZero\Strike_ProZero_Appshortcuts1".
                        if (!File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (ProfileModule.ComboBox_Profile.SelectedIndex + 1)))
                        {
                            // A missing file is created with a single line of three identical
                            // comma-separated entries, one each for M1, M2 and M3. The text blocks
                            // are not updated on this call and keep whatever they showed before.
                            using (FileStream ProFileCreate = new FileStream(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (ProfileModule.ComboBox_Profile.SelectedIndex + 1), FileMode.OpenOrCreate))
                            {
                                using (StreamWriter ProFileCreateMessage = new StreamWriter(ProFileCreate))
                                {
                                    ProFileCreateMessage.WriteLine("PELRAVEL Center" + "," + "PELRAVEL Center" + "," + "PELRAVEL Center");
                                }
                            }
                        }
                        else
                        {
                            //讀取APPShortcuts檔案
                            string strtemp_AppPath = "";
                            // Profile was set from the same SelectedIndex at the start of the
                            // method, so while the selection is unchanged this opens the file
                            // whose existence was just tested.
                            using (StreamReader APPShortcutsRead = new StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1)))
                            {
                                // Only the first line is used. An empty file yields null, and the
                                // Split below then throws into the outer catch.
                                strtemp_AppPath = APPShortcutsRead.ReadLine();
                                APPShortcutsRead.Close();
                            }

                            //轉換APPShortcuts的值
                            string[] temp_AppPath_1;
                            // The line must hold at least three comma-separated fields. Fewer
                            // fields make the indexing below throw, and because Dispatcher.Invoke
                            // rethrows, the outer catch handles it.
                            temp_AppPath_1 = strtemp_AppPath.Split(new Char[] { ',' });

                            //顯示APP名子
                            Dispatcher.Invoke(() =>
                            {
                                // Each label shows only the text after the last backslash. For
                                // example, "C:\Apps\tool.exe" shows as "tool.exe", and a value
                                // without a backslash, such as the default entry, is shown whole.
                                TextBlock_M1_APPShortcuts.Text = temp_AppPath_1[0].Split(new Char[] { '\\' }).Last();
                                TextBlock_M2_APPShortcuts.Text = temp_AppPath_1[1].Split(new Char[] { '\\' }).Last();
                                TextBlock_M3_APPShortcuts.Text = temp_AppPath_1[2].Split(new Char[] { '\\' }).Last();
                            });
                        }
                    });
                }
                else
                {
                    // When the folder is missing it is only created here. No shortcut file is
                    // written or read until the next profile change finds the folder.
                    Directory.CreateDirectory(DataCenter._MainWindow.GearPath + "Strike_ProZero");
                }

                // Reached only when nothing above threw.
                Profilechange = false;

            }
            catch (Exception er)
            {
                // Any failure lands here. It is logged under this method's name, and the loading
                // popup is hidden so the window does not stay blocked.
                DataCenter._MainWindow.ErrorLogMessagePrint(nameof(ChangeProfile), er);
                Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                });
            }
        }

    }
}
