/*
 * Opens the Strike keyboard control's macro editor for one of its three M keys. Each click handler
 * runs on the UI thread: it records the chosen key (index 192, 193 or 194, macro number 30, 31 or
 * 32) and shows the loading popup. Unless bReset is set, it also loads that key's stored macro
 * into the shared keyboard step list. It then starts Macro_Editor_Click_Event on a new background
 * thread, aborting any earlier one still running. The worker passes its control changes through
 * Dispatcher.Invoke, highlights the chosen key on the layout for the keyboard's language, asks the
 * device for that key's button data, and reloads or clears the keyboard macro lists. It then hides
 * the popup, unless an exception was logged first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_Strike : UserControl
    {
        #region Macro Setting 4.0
        /// <summary>
        /// Runs as Thread_Macro's body, so it is off the UI thread and each WPF element access is
        /// wrapped in Dispatcher.Invoke; touching controls directly here would throw. GetButtonData
        /// and ChangeMacro are called from this worker thread itself, between the Invoke blocks.
        /// The handlers set MacroKeyIndexPreTest before starting this thread, and it is read below.
        /// </summary>
        private void Macro_Editor_Click_Event()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Empties the mouse step lists before the ListView is bound to
                    // Mouse_MacroAllStepList below. That rebinding replaces the keyboard list
                    // binding set by the click handler when bReset was false.
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    // Swaps the layout: the long bottom line and the full-size save, default and
                    // M-setting controls are hidden, while the short line, step canvas, macro
                    // module and record controls are shown.
                    this.Button_MacroSettingSave.Visibility = Visibility.Hidden;
                    this.Button_Default.Visibility = Visibility.Hidden;
                    this.Bottom_Line_Long.Visibility = Visibility.Hidden;
                    this.Button_ScrollSettingSave.Visibility = Visibility.Hidden;
                    this.Canvas_M_Setting.Visibility = Visibility.Hidden;
                    this.Button_MSettingSave.Visibility = Visibility.Hidden;

                    this.Button_M_Scroll_Default.Visibility = Visibility.Visible;
                    this.Button_M_MacroSettingSave.Visibility = Visibility.Visible;
                    this.Bottom_Line_Short.Visibility = Visibility.Visible;
                    this.Canvas_Step.Visibility = Visibility.Visible;
                    this.MacroModule.Visibility = Visibility.Visible;
                    this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
                    this.StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
                    this._border_Macro.Visibility = Visibility.Visible;
                    this.RadioButton_RecordDelayTime.IsChecked = true;
                    this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                });
                // Only when importing is 0 does the method highlight the key, query the device and
                // load the macro. Any other value skips all of that and resets importing to 0, so
                // the next open takes the full path.
                if (importing == 0)
                {
                    // MacroKeyIndex takes the newly chosen key so the comparison with
                    // MacroKeyIndexReal further down tests that key.
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Only US/KR, EU and JP have branches, and each acts only for the
                        // PELRAVEL_Strike_RGB or PELRAVEL_Strike_Black type. Any other language or
                        // type leaves the highlights unchanged but still runs SetOthers and the
                        // checkbox reset.
                        switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                        {
                            case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                            case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.PELRAVEL_Strike_RGB ||
                                    DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.PELRAVEL_Strike_Black)
                                {
                                    // Clears the Fill and Stroke of the first 103 US/KR key shapes
                                    // to fully transparent, alpha 0, so only the M key set next
                                    // stays marked. The list must hold at least 103 entries, or
                                    // the indexer throws and the catch below logs it with the
                                    // popup still visible.
                                    for (int i = 0; i < 103; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                    }
                                    // 192 marks M1, 193 M2 and 194 M3. Fill uses alpha 33 of the
                                    // same red that is drawn opaque as the stroke, giving a faint
                                    // tint inside a solid outline. Any other index highlights no
                                    // key.
                                    switch (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest)
                                    {
                                        case 192:
                                            Strike_Pro_RadioButton_M1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                            Strike_Pro_RadioButton_M1.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                            break;
                                        case 193:
                                            Strike_Pro_RadioButton_M2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                            Strike_Pro_RadioButton_M2.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                            break;
                                        case 194:
                                            Strike_Pro_RadioButton_M3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                            Strike_Pro_RadioButton_M3.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                            break;
                                    }

                                    // The M-area shape is cleared, and the shortcut label, line
                                    // and circle are set to the grey 85,94,107.
                                    Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                    Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                    Strike_Shortcuts_Name.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                    Strike_Shortcuts_Line.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                    Strike_Shortcuts_Circle.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                }
                                break;
                            case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.PELRAVEL_Strike_RGB ||
                                    DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.PELRAVEL_Strike_Black)
                                {
                                    // The EU layout clears 104 key shapes, one more than US/KR,
                                    // using the EU list and the EU-named M1 to M3 controls.
                                    for (int i = 0; i < 104; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                    }

                                    switch (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest)
                                    {
                                        case 192:
                                            Strike_Pro_EU_RadioButton_M1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                            Strike_Pro_EU_RadioButton_M1.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                            break;
                                        case 193:
                                            Strike_Pro_EU_RadioButton_M2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                            Strike_Pro_EU_RadioButton_M2.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                            break;
                                        case 194:
                                            Strike_Pro_EU_RadioButton_M3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                            Strike_Pro_EU_RadioButton_M3.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                            break;
                                    }

                                    Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                    Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                    Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                    Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                    Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                }

                                break;
                            case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.PELRAVEL_Strike_RGB ||
                                    DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.PELRAVEL_Strike_Black)
                                {
                                    // The JP layout clears 107 key shapes. Its M key switch sits
                                    // inside the loop, so the same brushes are set on each pass;
                                    // the end result is the same as setting them once.
                                    for (int i = 0; i < 107; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                        switch (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest)
                                        {
                                            case 192:
                                                Strike_Pro_RadioButton_JP_M1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                                Strike_Pro_RadioButton_JP_M1.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                                break;
                                            case 193:
                                                Strike_Pro_RadioButton_JP_M2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                                Strike_Pro_RadioButton_JP_M2.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                                break;
                                            case 194:
                                                Strike_Pro_RadioButton_JP_M3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 235, 44, 67));
                                                Strike_Pro_RadioButton_JP_M3.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 44, 67));
                                                break;
                                        }
                                    }

                                    // JP clears its Shortcuts shape where the other layouts clear
                                    // the MArea shape, then greys the JP shortcut label, line and
                                    // circle.
                                    Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                    Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                    Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                    Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                    Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(85, 94, 107));
                                }
                                break;
                        }
                        // After the highlight, the record checkbox is enabled and unchecked, so
                        // each editor open starts with recording off.
                        SetOthers(false);
                        this.CheckBox_MacroRecord.IsEnabled = true;
                        this.CheckBox_MacroRecord.IsChecked = false;
                    });

                    // Maps the key index to the device button number: 192 to 30, 193 to 31, 194 to
                    // 32. These match the MacroNumber values the handlers set. An index outside
                    // 192 to 194 requests nothing.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest == 192)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.GetButtonData(30); //M1
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest == 193)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.GetButtonData(31); //M2
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest == 194)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.GetButtonData(32); //M3
                    }
                    // When the chosen key equals MacroKeyIndexReal, ChangeMacro runs. Otherwise
                    // the keyboard step lists are emptied. That clear goes through the dispatcher
                    // because the click handlers can bind those lists to the ListView.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex == DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal)
                    {
                        ChangeMacro();
                    }
                    else
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            HookHandle.Keyboard_MacroAllStepList.Clear();
                            HookHandle.Keyboard_myStringLists.Clear();
                        });
                    }


                    // MacroKeyIndexPre keeps the key just opened, set only on the full,
                    // non-importing path.
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex;
                }
                else
                    importing = 0;
                // Runs after both branches and hides the popup the click handler made visible. An
                // exception caught below skips this, so the popup stays shown.
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
            catch (Exception err)
            {
                // Any failure in the worker is logged here. That includes the ThreadAbortException
                // raised when a later click aborts this thread, which the runtime rethrows after
                // the catch ends.
                DataCenter._MainWindow.ErrorLogMessagePrint("Macro_Editor_Click_Event", err);
            }
        }

        /// <summary>
        /// Opens the editor for M1 from the shortcuts view, as FromShortcutstoMacro records.
        /// MacroKeyIndexPreTest and MacroNumber must be set before the worker starts, because
        /// Macro_Editor_Click_Event reads the index.
        /// </summary>
        private void M1_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FromShortcutstoMacro = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                // In this entry path the macro switch combobox and rename checkbox are hidden and
                // a back button is shown.
                this.MacroModule.ComboBox_MacroSwitch.Visibility = Visibility.Hidden;
                this.MacroModule.CheckBox_RenameMacro.Visibility = Visibility.Hidden;
                this.Button_M_MacroSetting_Back.Visibility = Visibility.Visible;
                SetMacrocomboboxPlace(0);
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest = 192;
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = 30;
                // Called on the UI thread, so this Invoke runs inline before the worker is
                // started. With bReset true, only the no-macro sign is shown and saving is
                // disabled.
                this.Dispatcher.Invoke(() =>
                {
                    if (bReset == true)
                    {
                        UC_NoMacroSign.Visibility = System.Windows.Visibility.Visible;
                        this.Button_MacroSettingSave.IsEnabled = false;
                    }
                    else {
                        // Empties the keyboard lists and binds the ListView to them before
                        // GetMacro(30) fills them from the device, then ShowMacro presents the
                        // result.
                        HookHandle.Keyboard_MacroAllStepList.Clear();
                        HookHandle.Keyboard_myStringLists.Clear();
                        this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
                        this.RadioButton_RecordDelayTime.IsChecked = true;
                        this.ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                        DataCenter._MainWindow.Device_Keyboard_Strike.GetMacro(30); //M1
                        ShowMacro();
                    }
                });
                // On UI platform 2 the step canvas gets a light grey 226,226,226 background.
                if (DataCenter.PlatformInfo.UI_Platform == 2u)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        this.Canvas_Step.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 226, 226));
                    });
                }
                // A Thread object cannot be restarted, so every click builds a new one. A
                // still-running earlier worker is aborted first, so two workers do not edit the
                // same lists and controls together.
                if (Thread_Macro == null)
                {
                    Thread_Macro = new Thread(Macro_Editor_Click_Event);
                    Thread_Macro.Start();
                }
                else
                {
                    if (Thread_Macro.IsAlive == true)
                    {
                        Thread_Macro.Abort();
                    }
                    Thread_Macro = new Thread(Macro_Editor_Click_Event);
                    Thread_Macro.Start();
                }

            }

            catch (Exception err)
            {
                // Failures in the handler's own setup are logged with an M1 tag; the worker logs
                // its own failures separately.
                DataCenter._MainWindow.ErrorLogMessagePrint("M1 Macro_Editor_Click", err);
            }
        }
        /// <summary>
        /// Same flow as M1 for key index 193 and macro number 31; only the order of the visibility
        /// lines differs, which has no effect.
        /// </summary>
        private void M2_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FromShortcutstoMacro = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                this.Button_M_MacroSetting_Back.Visibility = Visibility.Visible;
                this.MacroModule.ComboBox_MacroSwitch.Visibility = Visibility.Hidden;
                this.MacroModule.CheckBox_RenameMacro.Visibility = Visibility.Hidden;
                SetMacrocomboboxPlace(0);
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest = 193;
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = 31;
                this.Dispatcher.Invoke(() =>
                {
                    // With bReset set, no macro is loaded for M2; the no-macro sign shows and
                    // saving is disabled.
                    if (bReset == true)
                    {
                        UC_NoMacroSign.Visibility = System.Windows.Visibility.Visible;
                        this.Button_MacroSettingSave.IsEnabled = false;
                    }
                    else
                    {
                        HookHandle.Keyboard_MacroAllStepList.Clear();
                        HookHandle.Keyboard_myStringLists.Clear();
                        this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
                        RadioButton_RecordDelayTime.IsChecked = true;
                        this.ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                        // Loads macro 31 into the freshly cleared and bound keyboard list before
                        // ShowMacro runs.
                        DataCenter._MainWindow.Device_Keyboard_Strike.GetMacro(31); //M2
                        ShowMacro();
                    }
                });
                if (DataCenter.PlatformInfo.UI_Platform == 2u)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        this.Canvas_Step.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 226, 226));
                    });
                }
                // Same restart rule as M1: abort a live worker, then start a fresh thread on
                // Macro_Editor_Click_Event.
                if (Thread_Macro == null)
                {
                    Thread_Macro = new Thread(Macro_Editor_Click_Event);
                    Thread_Macro.Start();
                }
                else
                {
                    if (Thread_Macro.IsAlive == true)
                    {
                        Thread_Macro.Abort();
                    }
                    Thread_Macro = new Thread(Macro_Editor_Click_Event);
                    Thread_Macro.Start();
                }

            }

            catch (Exception err)
            {
                // Logged with an M2 tag so failures can be told apart from the other keys.
                DataCenter._MainWindow.ErrorLogMessagePrint("M2 Macro_Editor_Click", err);
            }
        }
        /// <summary>
        /// Same flow as M1 for key index 194 and macro number 32.
        /// </summary>
        private void M3_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FromShortcutstoMacro = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                this.Button_M_MacroSetting_Back.Visibility = Visibility.Visible;
                this.MacroModule.ComboBox_MacroSwitch.Visibility = Visibility.Hidden;
                this.MacroModule.CheckBox_RenameMacro.Visibility = Visibility.Hidden;
                SetMacrocomboboxPlace(0);
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest = 194;
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = 32;
                this.Dispatcher.Invoke(() =>
                {
                    // With bReset set, no macro is loaded for M3; the no-macro sign shows and
                    // saving is disabled.
                    if (bReset == true)
                    {
                        UC_NoMacroSign.Visibility = System.Windows.Visibility.Visible;
                        this.Button_MacroSettingSave.IsEnabled = false;
                    }
                    else
                    {
                        HookHandle.Keyboard_MacroAllStepList.Clear();
                        HookHandle.Keyboard_myStringLists.Clear();
                        this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
                        RadioButton_RecordDelayTime.IsChecked = true;
                        this.ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                        // Loads macro 32 into the freshly cleared and bound keyboard list before
                        // ShowMacro runs.
                        DataCenter._MainWindow.Device_Keyboard_Strike.GetMacro(32); //M3
                        ShowMacro();
                    }
                });
                if (DataCenter.PlatformInfo.UI_Platform == 2u)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        this.Canvas_Step.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 226, 226));
                    });
                }
                // Same restart rule as M1: abort a live worker, then start a fresh thread on
                // Macro_Editor_Click_Event.
                if (Thread_Macro == null)
                {
                    Thread_Macro = new Thread(Macro_Editor_Click_Event);
                    Thread_Macro.Start();
                }
                else
                {
                    if (Thread_Macro.IsAlive == true)
                    {
                        Thread_Macro.Abort();
                    }
                    Thread_Macro = new Thread(Macro_Editor_Click_Event);
                    Thread_Macro.Start();
                }

            }

            catch (Exception err)
            {
                // Logged with an M3 tag so failures can be told apart from the other keys.
                DataCenter._MainWindow.ErrorLogMessagePrint("M3 Macro_Editor_Click", err);
            }
        }
        #endregion
    }
}
