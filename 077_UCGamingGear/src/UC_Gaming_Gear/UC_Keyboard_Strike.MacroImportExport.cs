/*
 * Runs the macro side of the keyboard settings panel: switching the active macro slot, loading its
 * steps and lighting up its assigned key, importing and exporting a macro as an encrypted
 * comma-separated text file, keeping the delay box numeric and within range, and turning low-level
 * keyboard hook events into press and release steps. State is shared through HookHandle fields
 * (step lists, shift flag, press counters, key strings) and through the Device_Keyboard_Strike
 * object reached via DataCenter._MainWindow, whose MacroNumber, MacroIndexArray and MacroData hold
 * the active 1-based slot, per-slot key codes and 200 four-byte macro rows. A slot change is
 * refused, and the combo box put back, while HookHandle.Keyboard_bSaved is false. Export writes
 * the keyboard type, the macro length and all 800 bytes, and import accepts a file only when that
 * type matches before refilling MacroData and calling ShowMacro. The hook callback updates the
 * HookHandle fields and ends every call with ShowMacroList.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


using Newtonsoft.Json;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Win32;
using System.IO;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;
using CS_CommonAPI;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Ports;
using System.Data;
using System.IO.Compression;
using HidSharp;
using System.Text.RegularExpressions;
using System.Windows.Media.Animation;
using System.Media;
using System.Net.NetworkInformation;
using System.Timers;
using System.Windows.Interop;




namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike :UserControl
    {
        /// <summary>
        /// Reacts to a new macro slot in MacroModule's combo box. The bReturn flag guards against
        /// re-entry: when this handler resets SelectedIndex itself, the SelectionChanged raised by
        /// that assignment sees bReturn true and returns at once. Nothing happens while bReset is
        /// set or when no item is selected (index -1).
        /// </summary>
        private void ComboBox_Macro_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bReturn || this.MacroModule.ComboBox_MacroSwitch.SelectedIndex < 0 || bReset) return;
            if (!HookHandle.Keyboard_bSaved)
            {
                // With unsaved changes the switch is refused: the pop-up message is shown and the
                // selection goes back to the current slot, so the edited macro stays on screen.
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                bReturn = true;
                // MacroNumber is 1-based and the combo index 0-based, so slot 3 is index 2; this
                // assignment re-enters the handler, which leaves at the first check because
                // bReturn is true.
                this.MacroModule.ComboBox_MacroSwitch.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1;
                // Dispatcher.Invoke runs the delegate synchronously on the UI thread, so the
                // placeholder sign and the Save button match the list's item count before bReturn
                // is cleared.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    if (this.ListView_MacroSetting.Items.Count == 0)
                    {
                        this.UC_NoMacroSign.Visibility = Visibility.Visible;
                        this.Button_MacroSettingSave.IsEnabled = false;
                    }
                    else
                    {
                        this.UC_NoMacroSign.Visibility = Visibility.Collapsed;
                        this.Button_MacroSettingSave.IsEnabled = true;
                    }
                }));

                // bReturn is cleared only after the reset and the UI update, so the next real user
                // selection is handled normally.
                bReturn = false;
            }
            else
            {
                // Only indexes 0 to 28 are handled, i.e. slots 1 to 29 once the 1-based offset is
                // added.
                if (this.MacroModule.ComboBox_MacroSwitch.SelectedIndex >= 0 && (this.MacroModule.ComboBox_MacroSwitch.SelectedIndex < 29))
                {
                    // 255 marks that no key is selected; the key-matching loops below overwrite it
                    // with the index of the assigned key when one is found.
                    selectedKeyIndex = 255;
                    this.CheckBox_MacroRecord.IsChecked = false;
                    // The shared step lists are emptied before any device read so that steps from
                    // the previous slot cannot mix into the new one.
                    HookHandle.Keyboard_MacroAllStepList.Clear();
                    HookHandle.Keyboard_myStringLists.Clear();
                    // The request type is switched to Macro before GetButtonData is asked for the
                    // 1-based slot number, in the order the note on the next line requires.
                    DataCenter._MainWindow.Device_Keyboard_Strike.ComboBox = Class_Keyboard_PELRAVELProtocol.EnumComboBox.Macro;
                    DataCenter._MainWindow.Device_Keyboard_Strike.GetButtonData(Convert.ToByte(this.MacroModule.ComboBox_MacroSwitch.SelectedIndex + 1));//软件不会保存 M DPI 值，然后读出来的值又是 0 ,所以只能在针对类型下拉选项换成 Macro 后才去读 "ButtonData"
                    // A nonzero entry in MacroIndexArray means the slot is assigned to a key, so
                    // ChangeMacro loads and shows its steps; with zero only MacroNumber and
                    // MacroNumber_Temp move to the new slot and no macro is read.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[(this.MacroModule.ComboBox_MacroSwitch.SelectedIndex)] != 0)
                    {
                        ChangeMacro();
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = (this.MacroModule.ComboBox_MacroSwitch.SelectedIndex + 1);
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber_Temp = DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber;
                    }
                    // The key table depends on the layout: US and KR share one with 103 keys, EU
                    // has 104 and JP 107. In each branch only the GK50Z_US and GK50Z_DE keyboard
                    // types act; any other type leaves the key map untouched.
                    switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                    {
                        case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                        case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                            switch (DataCenter._MainWindow.KeyboardType)
                            {
                                case MainWindow.EnumKeyboardType.KB_Type_GK50Z_US:
                                case MainWindow.EnumKeyboardType.KB_Type_GK50Z_DE:
                                    // First pass clears every key's fill and outline so a key lit
                                    // for the previous slot goes dark.
                                    for (int i = 0; i < 103; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    }
                                    // Second pass looks for the key whose code in column 1 of
                                    // GK50_US equals MacroIndexArray[MacroNumber - 1]. On a match
                                    // it lights that key, stores its index in selectedKeyIndex,
                                    // calls SetBorder(false), enables Save and Record and stops;
                                    // each non-matching key before it calls SetBorder(true) and
                                    // disables both, so with no match the loop ends in that
                                    // disabled state.
                                    for (int i = 0; i < 103; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1] == DataCenter._MainWindow.Device_Keyboard_Strike.GK50_US[i, 1])
                                        {
                                            selectedKeyIndex = i;
                                            // The highlight color is picked by UI_Platform; the
                                            // fill repeats the outline's RGB with a low alpha (30
                                            // or 33 out of 255), giving a translucent fill under
                                            // an opaque outline.
                                            if (((DataCenter.PlatformInfo).UI_Platform == 3) || ((DataCenter.PlatformInfo).UI_Platform == 4))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                            }
                                            else if ((DataCenter.PlatformInfo.UI_Platform == 10))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                            }
                                            else if ((DataCenter.PlatformInfo.UI_Platform == 11))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                            }else if ((DataCenter.PlatformInfo.UI_Platform == 12))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                            }
                                            else
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                            }
                                            SetBorder(false);
                                            this.Button_MacroSettingSave.IsEnabled = true;
                                            this.CheckBox_MacroRecord.IsEnabled = true;
                                            break;
                                        }
                                        else
                                        {
                                            SetBorder(true);
                                            this.Button_MacroSettingSave.IsEnabled = false;
                                            this.CheckBox_MacroRecord.IsEnabled = false;
                                        }
                                    }
                                    break;
                            }
                            break;
                        case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                            switch (DataCenter._MainWindow.KeyboardType)
                            {
                                case MainWindow.EnumKeyboardType.KB_Type_GK50Z_US:
                                case MainWindow.EnumKeyboardType.KB_Type_GK50Z_DE:
                                    // Same two-pass clear-then-search as the US/KR branch, over
                                    // the 104 entries of the EU key list.
                                    for (int i = 0; i < 104; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    }
                                    for (int i = 0; i < 104; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        // Here the slot's key code is compared with column 1 of
                                        // GK50_EU, and the first match becomes selectedKeyIndex.
                                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1] == DataCenter._MainWindow.Device_Keyboard_Strike.GK50_EU[i, 1])
                                        {
                                            selectedKeyIndex = i;
                                            if (((DataCenter.PlatformInfo).UI_Platform == 3) || ((DataCenter.PlatformInfo).UI_Platform == 4))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                            }
                                            else if ((DataCenter.PlatformInfo.UI_Platform == 10))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                            }
                                            else if ((DataCenter.PlatformInfo.UI_Platform == 11))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                            }else if ((DataCenter.PlatformInfo.UI_Platform == 12))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                            }
                                            else
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                            }
                                            SetBorder(false);
                                            this.Button_MacroSettingSave.IsEnabled = true;
                                            this.CheckBox_MacroRecord.IsEnabled = true;
                                            break;
                                        }
                                        else
                                        {
                                            SetBorder(true);
                                            this.Button_MacroSettingSave.IsEnabled = false;
                                            this.CheckBox_MacroRecord.IsEnabled = false;
                                        }
                                    }
                                    break;
                            }
                            break;
                        case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                            switch (DataCenter._MainWindow.KeyboardType)
                            {
                                case MainWindow.EnumKeyboardType.KB_Type_GK50Z_US:
                                case MainWindow.EnumKeyboardType.KB_Type_GK50Z_DE:
                                    // Same two passes again, over the 107 entries of the JP key
                                    // list and GK50_JP.
                                    for (int i = 0; i < 107; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    }
                                    for (int i = 0; i < 107; i++)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1] == DataCenter._MainWindow.Device_Keyboard_Strike.GK50_JP[i, 1])
                                        {
                                            selectedKeyIndex = i;
                                            // In this branch platforms 1, 2, 5, 6, 7 and 8 get the
                                            // (235, 44, 67) color, which is also the final
                                            // fallback; platforms 3 and 4 have no case of their
                                            // own here and reach that fallback rather than the
                                            // (126, 87, 197) color the US and EU branches give
                                            // them.
                                            if (((DataCenter.PlatformInfo.UI_Platform == 1) ||
                                                (DataCenter.PlatformInfo.UI_Platform == 2) ||
                                                (DataCenter.PlatformInfo.UI_Platform == 5) ||
                                                (DataCenter.PlatformInfo.UI_Platform == 6) ||
                                                (DataCenter.PlatformInfo.UI_Platform == 7) ||
                                                (DataCenter.PlatformInfo.UI_Platform == 8)))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                            }else if ((DataCenter.PlatformInfo.UI_Platform == 10))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                            }
                                            else if ((DataCenter.PlatformInfo.UI_Platform == 11))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                            }else if ((DataCenter.PlatformInfo.UI_Platform == 12))
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                            }
                                            else
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                            }
                                            SetBorder(false);
                                            this.Button_MacroSettingSave.IsEnabled = true;
                                            this.CheckBox_MacroRecord.IsEnabled = true;
                                            break;
                                        }
                                        else
                                        {
                                            SetBorder(true);
                                            this.Button_MacroSettingSave.IsEnabled = false;
                                            this.CheckBox_MacroRecord.IsEnabled = false;
                                        }
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Loads the selected slot's macro on the UI thread. With bReset set it only shows the
        /// empty-macro sign and disables Save; otherwise it sets MacroNumber from the combo box,
        /// empties the shared step lists, binds them to ListView_MacroSetting and then fills them.
        /// </summary>
        private void ChangeMacro()
        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                if (bReset)
                {
                    this.UC_NoMacroSign.Visibility = Visibility.Visible;
                    this.Button_MacroSettingSave.IsEnabled = false;
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = this.MacroModule.ComboBox_MacroSwitch.SelectedIndex + 1;
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber_Temp = DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber;
                    HookHandle.Keyboard_MacroAllStepList.Clear();
                    HookHandle.Keyboard_myStringLists.Clear();

                    // The Record checkbox is made visible unless the power page is showing while
                    // IsShortcuts is true; in that case its visibility is left as it was.
                    if (this.Canvas_POWER_Page.Visibility != Visibility.Visible)
                    {
                        this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        if (IsShortcuts == false)
                        {
                            this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
                        }
                    }

                    // Every loaded slot starts in the record-delay mode.
                    this.RadioButton_RecordDelayTime.IsChecked = true;

                    // The ListView displays HookHandle.Keyboard_MacroAllStepList itself, the same
                    // list emptied just above and filled by the calls that follow.
                    this.ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                    // When arriving from the shortcuts view no device read happens and ShowMacro
                    // works with the data already held; otherwise GetMacro first reads the slot
                    // given by the 1-based MacroNumber.
                    if (!FromShortcutstoMacro)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.GetMacro((Convert.ToByte(DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber)));
                    }
                    ShowMacro();
                }
            }));
        }

        /// <summary>
        /// Choosing macro mode disables the other options through SetOthers(false) and leaves
        /// recording available but switched off.
        /// </summary>
        private void RadioButton_Macro_Checked(object sender, RoutedEventArgs e)
        {
            this.SetOthers(false);
            this.CheckBox_MacroRecord.IsEnabled = true;
            this.CheckBox_MacroRecord.IsChecked = false;
        }

        /// <summary>
        /// Imports a file written by Button_Export_Click. The file is read whole, decrypted with
        /// CryptorEngine and split on commas: field 0 is the keyboard type, field 1 the macro
        /// length, and each later field one byte of MacroData, four per row. Any exception, for
        /// example a field that is not a number from 0 to 255, is logged through
        /// ErrorLogMessagePrint.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // importing counts clicks; it drops back to 0 at once if the dialog is cancelled,
                // or when the timer fires three seconds after a file was chosen.
                importing++;
                OpenFileDialog dialog = new OpenFileDialog();
                if (dialog.ShowDialog() == true)//开启读取档案的对话框
                {
                    // All bytes go into one buffer sized to the file length and are decoded as
                    // UTF-8, the encoding File.WriteAllText uses on export.
                    using (FileStream fs = System.IO.File.OpenRead(dialog.FileName))
                    {
                        byte[] readdata = new byte[fs.Length];

                        fs.Read(readdata, 0, readdata.Length);

                        // The export ends every value with a comma, so the split leaves an empty
                        // last field that is never read.
                        string[] strings = CryptorEngine.Decrypt(Encoding.UTF8.GetString(readdata, 0, readdata.Length), true).Split(new char[] { ',' });

                        // The file is rejected unless field 0 equals the same
                        // Convert.ToString(KeyboardType) text that export writes, so a macro saved
                        // for another keyboard type is not loaded.
                        if (strings[0] != Convert.ToString(DataCenter._MainWindow.KeyboardType))
                        {
                            DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Before refilling, the step lists are emptied and all 200 rows of
                            // MacroData zeroed, so bytes beyond the imported length are zero
                            // instead of left from the previous macro.
                            HookHandle.Keyboard_MacroAllStepList.Clear();
                            HookHandle.Keyboard_myStringLists.Clear();

                            for (int k = 0; k < 200; k++)
                            {
                                Array.Clear(DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[k], 0, 4);
                            }
                            // Convert.ToByte limits the length field to 0 to 255; a larger value
                            // throws and lands in the catch block.
                            int len = Convert.ToByte(strings[1]);

                            int temp = 0;
                            // Fields are copied in file order, row j column i taking field 2 +
                            // temp. Copying stops once temp / 4 exceeds len: with len 2 the break
                            // happens at temp 12, so 12 values fill rows 0 to 2, and every later
                            // row breaks at its first column because temp no longer grows.
                            for (int j = 0; j < 200; j++)
                            {
                                for (int i = 0; i < 4; i++)
                                {
                                    if (temp / 4 > len)//只可匯入 len個長度的data
                                    {
                                        break;
                                    }
                                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[j][i] = Convert.ToByte(strings[2 + temp]);
                                    temp++;
                                }
                            }
                            // ShowMacro runs only after MacroData has been fully rewritten from
                            // the file.
                            ShowMacro();
                        }
                    }

                    timer.Interval = 3000;//1000 * 3 = 3秒 防呆用的,無法一直一直匯入
                    // _TimersTimer_Elapsed is attached here; this is a System.Timers timer, so
                    // Elapsed is raised on a thread-pool thread, not the UI thread.
                    timer.Elapsed += new ElapsedEventHandler(_TimersTimer_Elapsed);
                    timer.Start();
                }
                else
                {
                    // A cancelled dialog starts no timer, so the counter is reset here directly.
                    importing = 0;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Import_Click", ex);
            }
        }

        /// <summary>
        /// Ends the import cool-down: importing returns to 0 and the timer stops, so it fires once
        /// per started wait.
        /// </summary>
        void _TimersTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            importing = 0;
            timer.Stop();
        }

        /// <summary>
        /// Exports the current macro as one encrypted line of text. The plain text is built in
        /// GK50MacroData as the keyboard type, the macro length and then all 800 bytes of MacroData
        /// row by row, each followed by a comma: "&lt;type&gt;,&lt;length&gt;,&lt;row 0 byte
        /// 0&gt;,...,&lt;row 199 byte 3&gt;,", the layout Button_Import_Click parses.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string messageBoxText = "";
                SaveFileDialog Savedialog = new SaveFileDialog();
                // The suggested file name is the selected slot's text in the combo box.
                Savedialog.FileName = this.MacroModule.ComboBox_MacroSwitch.Text;
                //匯出到 gk50 內

                DataCenter._MainWindow.Device_Keyboard_Strike.GK50MacroData = Convert.ToString(DataCenter._MainWindow.KeyboardType) + ",";
                // GM30_MacroData is called after the type field is written and before MacroLength
                // and MacroData are read, so the values appended next are the ones current after
                // this call.
                GM30_MacroData();

                DataCenter._MainWindow.Device_Keyboard_Strike.GK50MacroData = DataCenter._MainWindow.Device_Keyboard_Strike.GK50MacroData + DataCenter._MainWindow.Device_Keyboard_Strike.MacroLength.ToString() + ",";
                // All 200 rows are written whatever the length; import copies only as many as its
                // length field allows.
                for (int j = 0; j < 200; j++)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50MacroData = DataCenter._MainWindow.Device_Keyboard_Strike.GK50MacroData + DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[j][i].ToString() + ",";
                    }
                }
                messageBoxText = DataCenter._MainWindow.Device_Keyboard_Strike.GK50MacroData;

                Savedialog.DefaultExt = ".txt";
                Savedialog.Filter = "Text documents (.txt)|*.txt";
                // Nothing is written if the save dialog is cancelled.
                if (Savedialog.ShowDialog() == true)
                {
                    // Attributes are reset to Normal before the delete so a read-only file can
                    // still be replaced.
                    if (System.IO.File.Exists(Savedialog.FileName))
                    {
                        System.IO.File.SetAttributes(Savedialog.FileName, FileAttributes.Normal);
                        System.IO.File.Delete(Savedialog.FileName);
                    }
                    // Encrypt gets the same true flag that import passes to Decrypt, so the two
                    // stay symmetric.
                    System.IO.File.WriteAllText(Savedialog.FileName, CryptorEngine.Encrypt(messageBoxText, true));
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Export_Click", ex);
            }
        }

        /// <summary>
        /// Clicking into the delay box checks RadioButton_AssignDelayTime, so entering a value
        /// always selects that mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Filters keys before they reach the delay box. Either Shift sets Keyboard_bApplyShift,
        /// which stays true until the key-up handler clears it, and while it is set every key is
        /// swallowed, so Shift plus a digit cannot enter a symbol.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.RightShift:
                case Key.LeftShift:
                    HookHandle.Keyboard_bApplyShift = true;
                    break;
                default:
                    break;
            }
            // Otherwise only top-row and numpad digits (also when the IME reports a numpad key),
            // Backspace, Delete and the left and right arrows get through; anything else is marked
            // handled and dropped.
            if (HookHandle.Keyboard_bApplyShift ||
                !((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) ||
                e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Second check at the text level: input containing any character outside 0-9 is rejected,
        /// while an empty string does not match and passes.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }



        /// <summary>
        /// Clears the shift flag set in TextBox_AssignDelayTime_PreviewKeyDown when either Shift
        /// key is released.
        /// </summary>
        private void extBox_AssignDelayTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.RightShift:
                case Key.LeftShift:
                    HookHandle.Keyboard_bApplyShift = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Keeps the delay between 0 and 16000: empty text becomes "0" and larger values become
        /// "16000", so typing 20000 leaves 16000. Each reassignment raises TextChanged again, but
        /// the new text passes both checks, so the recursion stops after one more call.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (this.TextBox_AssignDelayTime.Text == "")
                {
                    this.TextBox_AssignDelayTime.Text = "0";
                }
                else if (Convert.ToInt32(this.TextBox_AssignDelayTime.Text) > 16000)
                {
                    this.TextBox_AssignDelayTime.Text = "16000";
                }

            }
            catch (Exception ex)
            {
                // Convert.ToInt32 throws for text too large for an int, such as eleven nines; the
                // error and the offending text are logged and the box is reset to "0".
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : AssignDelayTime_TextChanged" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + this.TextBox_AssignDelayTime.Text);
                this.TextBox_AssignDelayTime.Text = "0";
            }
        }


        /// <summary>
        /// Callback for the low-level keyboard hook, recording presses and releases into HookHandle
        /// fields. PtrToStructure copies the struct at lParam into a managed value, so changing its
        /// vkCode below affects only this copy, which later feeds Scan2Hid. After either message
        /// type it calls ShowMacroList and returns 0.
        /// </summary>
        public int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            if ((wParam == HookHandle.WM_KEYDOWN) || (wParam == HookHandle.WM_SYSKEYDOWN))
            {
                HookHandle.Keyboard_KeyPress = keyboardHookStruct.vkCode;
                if (HookHandle.Keyboard_KeyPress == 255)//因為255無法正確辨識所以改用程式內自訂值
                {
                    // Three scan codes map to 256, 257 and 258, values beyond the byte range of a
                    // virtual-key code, so they cannot clash with real key codes; any other scan
                    // code keeps 255, which the filter below ignores.
                    switch (keyboardHookStruct.scanCode)
                    {
                        case 112:
                            HookHandle.Keyboard_KeyPress = 256;
                            break;
                        case 121:
                            HookHandle.Keyboard_KeyPress = 257;
                            break;
                        case 125:
                            HookHandle.Keyboard_KeyPress = 258;
                            break;
                    }
                    keyboardHookStruct.vkCode = HookHandle.Keyboard_KeyPress;
                }
                // Presses of these key codes, and an unmapped 255, leave the recording flags and
                // counters untouched.
                if (HookHandle.Keyboard_KeyPress != 93 &&
                    HookHandle.Keyboard_KeyPress != 236 &&
                    HookHandle.Keyboard_KeyPress != 237 &&
                    HookHandle.Keyboard_KeyPress != 238 &&
                    HookHandle.Keyboard_KeyPress != 255)
                {
                    //使用者自定義實體按鍵所寫入的東西
                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    // IsDown and ButtonDown stay true until the next recorded release.
                    HookHandle.Keyboard_IsDown = true;
                    HookHandle.Keyboard_ButtonDown = true;
                    
                    // A further key-down of the key already held, as in auto-repeat, sets
                    // ShowString false so it is not shown again; a different key raises PressCount
                    // and becomes Keyboard_tempKeyPress.
                    if (HookHandle.Keyboard_tempKeyPress != HookHandle.Keyboard_KeyPress)
                    {
                        HookHandle.Keyboard_ShowString = true;
                        HookHandle.Keyboard_PressCount = HookHandle.Keyboard_PressCount + 1;
                        HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                    }
                    else
                    {
                        HookHandle.Keyboard_ShowString = false;
                    }
                }

            }
            else if ((wParam == HookHandle.WM_KEYUP) || (wParam == HookHandle.WM_SYSKEYUP))
            {
                // Releases go through the same 255 remap so a release code matches the code stored
                // at press time.
                HookHandle.Keyboard_KeyRelease = keyboardHookStruct.vkCode;
                if (HookHandle.Keyboard_KeyRelease == 255)//因為255無法正確辨識所以改用程式內自訂值
                {
                    switch (keyboardHookStruct.scanCode)
                    {
                        case 112:
                            HookHandle.Keyboard_KeyRelease = 256;
                            break;
                        case 121:
                            HookHandle.Keyboard_KeyRelease = 257;
                            break;
                        case 125:
                            HookHandle.Keyboard_KeyRelease = 258;
                            break;
                    }
                    keyboardHookStruct.vkCode = HookHandle.Keyboard_KeyRelease;
                }

                if (HookHandle.Keyboard_KeyPress != 93 &&
                    HookHandle.Keyboard_KeyPress != 236 &&
                    HookHandle.Keyboard_KeyPress != 237 &&
                    HookHandle.Keyboard_KeyPress != 238 &&
                    HookHandle.Keyboard_KeyPress != 255)
                {
                    //使用者自定義實體按鍵所寫入的東西
                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " "; 
                    HookHandle.Keyboard_IsDown = false;
                    HookHandle.Keyboard_ButtonDown = false;
                    // Each recorded release lowers PressCount and is always shown.
                    HookHandle.Keyboard_PressCount = HookHandle.Keyboard_PressCount - 1;
                    HookHandle.Keyboard_ShowString = true;

                    // Forgetting the held key once it is released lets the next press of that key
                    // count as new.
                    if (HookHandle.Keyboard_tempKeyPress == HookHandle.Keyboard_KeyRelease)
                    {
                        HookHandle.Keyboard_tempKeyPress = 0;
                    }
                }
            }

            // Only when ShowString is set does the step text get the key name and GK50LPAllHIDCode
            // the key's HID code, both from the possibly remapped vkCode.
            if (HookHandle.Keyboard_ShowString)
            {
                HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Keyboard_Strike.MaxMacroNumber;
                HookHandle.GK50LPAllHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode);
            }

            // ShowMacroList runs after every hook call, including ones where nothing was shown,
            // using the limit last copied into HookHandle.MaxMacroNumber.
            ShowMacroList(HookHandle.MaxMacroNumber);

            return 0;
        }

    }
}
