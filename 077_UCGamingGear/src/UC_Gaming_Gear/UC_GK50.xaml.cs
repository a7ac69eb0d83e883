/*
 * Edits keyboard macros. On load it reads the device profile, fills a sixteen-entry macro list
 * from a names file and maps 102 on-screen key buttons by their list order. Picking a macro and a
 * key finds the key's four-byte slot in the device object's KeyMatrix and decodes that macro's
 * bytes into steps; recording adds steps through a low-level keyboard hook, up to 20. Steps live
 * in two HookHandle collections kept in step: Keyboard_MacroAllStepList feeds the ListView, and
 * Keyboard_myStringLists holds four strings per step. Row edits rewrite the flat list and then
 * rebuild the other. Keyboard_bSaved decides whether switching macros or closing is allowed.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Automation;
using System.Resources;
using System.Threading;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.Diagnostics;

namespace UC_Gaming_Gear
{
    public partial class UC_GK50 : UserControl
    {
        /// <summary>
        /// Start of the interval timed for the next recorded step; it is reset after each step is
        /// added. The first step of a recording always gets delay 0, so the construction-time value
        /// is never measured.
        /// </summary>
        private DateTime beginTime = DateTime.Now;  // 微分-前
        /// <summary>
        /// Time of the key event being recorded; the timed delay is endTime minus beginTime,
        /// floored to whole milliseconds.
        /// </summary>
        private DateTime endTime;                   // 微分-後
        /// <summary>
        /// Sixteen display names, one per macro. An empty name shows the localized "Macro n" label
        /// instead, and a rename joins all sixteen with commas and rewrites the names file.
        /// </summary>
        private string[] List_MacroName = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// True until ReadMacroKeyIndex first finds a key slot for the selected macro.
        /// </summary>
        private bool bFirst = true;
        /// <summary>
        /// Set while the macro combo box is put back to the current macro, so the SelectionChanged
        /// raised by that reset returns at once instead of repeating the unsaved-changes prompt.
        /// </summary>
        private bool bReturn = false;
        /// <summary>
        /// Caret rectangle inside the focused text box and that box's origin on the pop-up canvas;
        /// their sum positions Border_Caret.
        /// </summary>
        private Rect Rect_Caret;
        private Point Point_Caret;
        /// <summary>
        /// True while a text box using these focus handlers has focus; Border_Caret is made visible
        /// only while this is set.
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// Last worker started by save or clear; each start replaces the reference.
        /// </summary>
        private Thread Thread_Reset;

        /// <summary>
        /// Index (0 to 101) into the key button list of the highlighted key. 255 matches no button,
        /// so loops that skip the selected key then clear every highlight.
        /// </summary>
        private int selectedKeyIndex = 255; // 當前值

        public UC_GK50()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// Closing is refused while the step list has unsaved changes, showing the apply prompt
        /// instead; otherwise the page is removed from the main canvas and the pop-up window is
        /// collapsed.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (HookHandle.Keyboard_bSaved == false)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;                
                return;
            }

            DataCenter._MainWindow.Canvas_Main.Children.Clear();            
            DataCenter._MainWindow.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }
        /// <summary>
        /// UserControl_Loaded
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The device object is refreshed from the device and from the profile before any of
            // its arrays, its macro number or its version are read below.
            DataCenter._MainWindow.Device_Keyboard_GK50.IsDeviceConnect();
            DataCenter._MainWindow.Device_Keyboard_GK50.LoadDataFromProfile();

            DataCenter._MainWindow.Device_Keyboard_GK50.ReadFWVersion();

            // The label is the localized prefix followed directly by the version string, with no
            // separator added.
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Keyboard_GK50.Version;                        
            DeviceType.Text = "VIGOR GK50";

            // Edit Macro
            EditMacro();                        

            // The button list must be filled before the combo box selection is set below, because
            // that selection change runs ReadMacroKey, which indexes the list.
            RadioButtonList();

            // The names file is GearPath, then the keyboard type as folder, then the type plus
            // "_Macro" as file name. Without it every entry keeps its empty name and falls back to
            // the localized label.
            string TempMacroName = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro") == true)
            {
                using (StreamReader reader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro"))
                {
                    TempMacroName = reader.ReadLine() ?? "";
                    reader.Close();
                }                
                // The names file is one line of 16 comma-separated names; an empty field falls
                // back to the localized "Macro n" label. An empty file or a shorter line is padded
                // with empty names to 16.
                List_MacroName = DataCenter.PadNames(TempMacroName.Split(','), 16);
            }
                        
            // Rebuilding from empty keeps exactly sixteen items, so combo index n is macro n. With
            // no saved name, the third macro (index 2) shows the localized label followed by " 3".
            ComboBox_Macro.Items.Clear();

            for (int i = 0; i < 16; i++)
            {
                TempMacroName = List_MacroName[i];
                if (TempMacroName != "")
                {
                    ComboBox_Macro.Items.Add(TempMacroName);
                }
                else
                {
                    ComboBox_Macro.Items.Add((this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1));
                }
            }
            // Changing the index raises ComboBox_Macro_SelectionChanged, which, if nothing is
            // unsaved, loads that macro's key and steps through ChangeMacro.
            ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber;

            // The same localized press and release words used in step text in this control are
            // handed to the device object.
            DataCenter._MainWindow.Device_Keyboard_GK50.String_Press = this.TryFindResource("T_String_Press") as string;
            DataCenter._MainWindow.Device_Keyboard_GK50.String_Release = this.TryFindResource("T_String_Release") as string;

            // Fills MacroKeyIndexReal_Array for all sixteen macros; the key-click handler needs it
            // to refuse a key already bound to another macro.
            ReadAllMacroKeyIndex();     
        }

        void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // TextBoxBuffer                     
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Moves the Border_Caret overlay onto the caret of the given text box, translating from
        /// the box's coordinates to those of Canvas_PopContent.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // 取得插入點位置            
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // GetRectFromCharacterIndex returns Rect.Empty, whose X and Y are infinite, when the
            // box has no layout yet; in that case the overlay is left untouched.
            if (double.IsInfinity(Rect_Caret.X) == false && double.IsInfinity(Rect_Caret.Y) == false)
            {
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                // 從TextBox座標系到下拉式選單座標
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GK50.Canvas_PopContent);

                // 更改Border_Caret高度與邊界
                Border_Caret.Height = Rect_Caret.Height - 8;
                // The overlay is 8 units shorter than the caret and starts 4 units lower, so it is
                // inset equally top and bottom. A caret 28 high at Y 10, in a box at canvas point
                // (100, 50), gives height 20 and a top margin of 64, with a left margin of 100
                // plus the caret X.
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4 , 0, 0);                                                
            }
        }
        
        /// <summary>
        /// Marks focus so that the next caret move may show the overlay.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {                        
            GetTextBoxFocus = true;
        }


        /// <summary>
        /// Hides the overlay as soon as focus leaves; Hidden keeps its layout space, unlike the
        /// Collapsed used by the rename handlers.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// EditMacro
        /// </summary>
        private void EditMacro()
        {
                // Rebuilds the step list for the current MacroNumber from scratch. Both
                // collections are emptied and the ListView is rebound first, so when no branch
                // below adds steps the list stays empty.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;

            HookHandle.Keyboard_myStringLists.Clear();
            

            // Scans 256 four-byte KeyMatrix slots starting at offset 8. bSettingKey becomes true
            // only when a slot whose first byte is 16 and whose fourth byte equals MacroNumber is
            // also slot MacroKeyIndexReal. Every other iteration writes false, so the flag ends
            // false unless the loop breaks on that match.
            for (int i = 0; i < 1024; i += 4)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + i] == 16 && DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[(8 + i) + 3] == DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber)
                {
                    // Slot numbers are offsets divided by four. MacroKeyIndexReal 5 matches only
                    // at i 20, that is KeyMatrix[28] to KeyMatrix[31].
                    if (i == DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal * 4)
                    {
                        // 有設定巨集
                        DataCenter._MainWindow.Device_Keyboard_GK50.bSettingKey = true;
                        break;
                    }
                    else
                    {
                        // 沒設定巨集
                        DataCenter._MainWindow.Device_Keyboard_GK50.bSettingKey = false;
                    }
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.bSettingKey = false;
                }
                
            }           
            int count;

            // Steps are decoded from the device banks only when the macro is bound to the selected
            // key. Otherwise the list is built from imported data if an import is pending, or left
            // empty.
            if (DataCenter._MainWindow.Device_Keyboard_GK50.bSettingKey == true)
            {
                count = 0;

                // Macro 0~7
                if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber >= 0 && DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber <= 7)
                {
                    // Each macro owns a block starting at offset 8 + 128*n of its bank, and
                    // records are read from byte 2 until the position reaches 126. A zero first
                    // byte marks a six-byte record; any other first byte marks a two-byte record.
                    for (int i = 2; i < 126; )
                    {
                        // 指令內容
                        HookHandle.MacroOneStep IdleStep = new HookHandle.MacroOneStep(0);

                        // 按下
                        if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)] == 0)
                        {
                            // 延遲時間
                            IdleStep._delaytime = (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 2 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)] * 256) + DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 3 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)];
                            // In the six-byte form, bytes 2 and 3 form a 16-bit count that is
                            // multiplied by 100, and byte 4 adds its low seven bits; byte 1 is
                            // skipped. For example 0, x, 0x01, 0x2C, 0x83, 0x04 gives (1*256 +
                            // 44)*100 + 3 = 30003, a release of HID code 4.
                            IdleStep._delaytime = IdleStep._delaytime * 100;
                            // Bit 7 of byte 4 chooses release when it is set and press when it is
                            // clear; that choice only changes the step text.
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 4 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)] >= 128)
                            {
                                IdleStep._delaytime = IdleStep._delaytime + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 4 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)] - 128);
                                // A computed delay of exactly 1 is stored as 0; every decode path
                                // in this method applies the same rule.
                                if (IdleStep._delaytime == 1)
                                {
                                    IdleStep._delaytime = 0;
                                }
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " " ;
                            }
                            else
                            {
                                IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 4 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)];
                                if (IdleStep._delaytime == 1)
                                {
                                    IdleStep._delaytime = 0;
                                }
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            }

                            // 鍵碼
                            IdleStep.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 5 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)];
                            // Step text is the localized press or release word, a space, and the
                            // key name looked up from the HID code.
                            HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 5 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)]);
                            i += 6;                            
                        }
                        else
                        {
                            // 延遲時間
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)] >= 128)
                            {
                                // In the two-byte form, byte 0 holds the release flag in bit 7 and
                                // the delay in its low seven bits, added to the delay the new step
                                // starts with; byte 1 is the HID code. 0x85, 0x04 is a release of
                                // code 4 with delay 5, while 0x81 yields 1, which then becomes 0.
                                IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)] - 128;
                                if (IdleStep._delaytime == 1)
                                {
                                    IdleStep._delaytime = 0;
                                }
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                            }
                            else
                            {
                                IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)];
                                if (IdleStep._delaytime == 1)
                                {
                                    IdleStep._delaytime = 0;
                                }
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            }

                            IdleStep.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 1 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)];
                            HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 1 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)]);
                            i += 2;                            
                        }

                        // Records with HID code 0 produce no row and do not advance the 0-based
                        // row count.
                        if (IdleStep.KeyboardHIDCode > 0)
                        {
                            IdleStep.instruction = HookHandle.Keyboard_KeyString;
                            IdleStep.index = count;
                            HookHandle.Keyboard_MacroAllStepList.Add(IdleStep);

                            
                            // The flat string list mirrors each row as index, text, delay and HID
                            // code, in that order; the row move and delete handlers rely on this
                            // four-string stride.
                            HookHandle.Keyboard_myStringLists.Add(IdleStep.index.ToString());
                            HookHandle.Keyboard_myStringLists.Add(IdleStep.instruction);
                            HookHandle.Keyboard_myStringLists.Add(IdleStep._delaytime.ToString());
                            HookHandle.Keyboard_myStringLists.Add(IdleStep.KeyboardHIDCode.ToString());

                            count = count + 1;
                        }

                        // After advancing, two zero bytes at the next record position end the
                        // macro; otherwise reading stops when the position reaches 126.
                        if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)] == 0 && DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 1 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128)] == 0)
                        {
                            break;
                        }
                    }
                }
                else if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber >= 8 && DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber <= 15)
                {
                    // Macros 8 to 15 use the same record layout in the second bank, with the block
                    // starting at offset 8 + 128*(n - 8).
                    for (int i = 2; i < 126; )
                    {
                        // 指令內容
                        HookHandle.MacroOneStep IdleStep = new HookHandle.MacroOneStep(0);

                        // 按下
                        if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)] == 0)
                        {
                            // 延遲時間
                            IdleStep._delaytime = (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 2 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)] * 256) + DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 3 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)];
                            IdleStep._delaytime = IdleStep._delaytime * 100;
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 4 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)] >= 128)
                            {
                                IdleStep._delaytime = IdleStep._delaytime + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 4 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)] - 128);
                                if (IdleStep._delaytime == 1)
                                {
                                    IdleStep._delaytime = 0;
                                }
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                            }
                            else
                            {
                                IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 4 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)];
                                if (IdleStep._delaytime == 1)
                                {
                                    IdleStep._delaytime = 0;
                                }
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            }

                            // 鍵碼
                            IdleStep.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 5 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)];
                            HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 5 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)]);
                            i += 6;
                        }
                        else
                        {
                            // 延遲時間
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)] >= 128)
                            {
                                IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)] - 128;
                                if (IdleStep._delaytime == 1)
                                {
                                    IdleStep._delaytime = 0;
                                }
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                            }
                            else
                            {
                                IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)];
                                if (IdleStep._delaytime == 1)
                                {
                                    IdleStep._delaytime = 0;
                                }
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            }

                            IdleStep.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 1 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)];
                            HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 1 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)]);
                            i += 2;
                        }

                        if (IdleStep.KeyboardHIDCode > 0)
                        {
                        IdleStep.instruction = HookHandle.Keyboard_KeyString;
                        IdleStep.index = count;
                        HookHandle.Keyboard_MacroAllStepList.Add(IdleStep);

                        HookHandle.Keyboard_myStringLists.Add(IdleStep.index.ToString());
                        HookHandle.Keyboard_myStringLists.Add(IdleStep.instruction);
                        HookHandle.Keyboard_myStringLists.Add(IdleStep._delaytime.ToString());
                        HookHandle.Keyboard_myStringLists.Add(IdleStep.KeyboardHIDCode.ToString());

                        count = count + 1;
                        }

                        // Same terminator rule as for the first bank.
                        if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)] == 0 && DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 1 + ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128)] == 0)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // A pending import is used only once: the flag is cleared before decoding, so a
                // later EditMacro call does not show the imported steps again.
                if (DataCenter._MainWindow.Device_Keyboard_GK50.bImport == true)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.bImport = false;

                    int count1 = 0;
                    // i1 is fixed at 0, so only the first 128-byte block of SaveMacroContent is
                    // decoded, with the same record rules as the device banks.
                    int i1 = 0;

                    if (i1 >= 0 && i1 <= 7)
                    {
                        for (int j = 2; j < 126;)
                        {                            
                            HookHandle.MacroOneStep IdleStep = new HookHandle.MacroOneStep(0);                            

                            // 按下
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + (i1 * 128)] == 0)
                            {
                                // 延遲時間
                                IdleStep._delaytime = (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 2 + (i1 * 128)] * 256) + DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 3 + (i1 * 128)];
                                IdleStep._delaytime = IdleStep._delaytime * 100;
                                if (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 4 + (i1 * 128)] >= 128)
                                {
                                    IdleStep._delaytime = IdleStep._delaytime + (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 4 + (i1 * 128)] - 128);
                                    if (IdleStep._delaytime == 1)
                                    {
                                        IdleStep._delaytime = 0;
                                    }
                                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                                }
                                else
                                {
                                    IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 4 + (i1 * 128)];
                                    if (IdleStep._delaytime == 1)
                                    {
                                        IdleStep._delaytime = 0;
                                    }
                                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                                }

                                // 鍵碼
                                IdleStep.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 5 + (i1 * 128)];
                                HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 5 + (i1 * 128)]);
                                j += 6;
                            }
                            else
                            {
                                // 延遲時間
                                if (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + (i1 * 128)] >= 128)
                                {
                                    IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + (i1 * 128)] - 128;
                                    if (IdleStep._delaytime == 1)
                                    {
                                        IdleStep._delaytime = 0;
                                    }
                                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                                }
                                else
                                {
                                    IdleStep._delaytime = IdleStep._delaytime + DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + (i1 * 128)];
                                    if (IdleStep._delaytime == 1)
                                    {
                                        IdleStep._delaytime = 0;
                                    }
                                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                                }

                                IdleStep.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 1 + (i1 * 128)];
                                HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 1 + (i1 * 128)]);
                                j += 2;
                            }

                            if (IdleStep.KeyboardHIDCode > 0)
                            {
                                IdleStep.instruction = HookHandle.Keyboard_KeyString;
                                IdleStep.index = count1;
                                HookHandle.Keyboard_MacroAllStepList.Add(IdleStep);

                                HookHandle.Keyboard_myStringLists.Add(IdleStep.index.ToString());
                                HookHandle.Keyboard_myStringLists.Add(IdleStep.instruction);
                                HookHandle.Keyboard_myStringLists.Add(IdleStep._delaytime.ToString());
                                HookHandle.Keyboard_myStringLists.Add(IdleStep.KeyboardHIDCode.ToString());

                                count1 = count1 + 1;
                            }

                            if (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + (i1 * 128)] == 0 && DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + j + 1 + (i1 * 128)] == 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RadioButtonList
        /// </summary>
        private void RadioButtonList()
        {
            // Fixes the order of the 102 key buttons. Index i here is the same i used with
            // GK50_US[i, 1] by the highlight and click code, so inserting or reordering an entry
            // shifts the slot number every later button maps to. Clearing first keeps a reload
            // from appending a second copy.
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Clear();
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Escape);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F1);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F2);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F3);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F4);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F5);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F6);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F7);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F8);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F9);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F10);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F11);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F12);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_PrintScreen);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_ScrollLock);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_PauseBreak);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_GraveAccentAndTilde);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_1);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_2);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_3);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_4);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_5);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_6);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_7);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_8);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_9);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_0);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_MinusAndUnderscore);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_EqualsAndPlus);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Backspace);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Insert);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Home);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_PageUp);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Tab);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Q);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_W);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_E);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_R);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_T);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Y);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_U);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_I);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_O);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_P);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_BracketLeft);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_BracketRight);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Backslash);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Delete);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_End);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_PageDown);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_CapsLock);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_A);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_S);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_D);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_F);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_G);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_H);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_J);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_K);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_L);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_SemicolonAndColon);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_ApostropheAndDoubleQuote);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_LeftShift);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Z);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_X);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_C);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_V);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_B);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_N);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_M);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_CommaAndLessThan);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_PeriodAndBiggerThan);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_SlashAndQuestionMark);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_RightShift);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_UpArrow);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_LeftCtrl);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_LeftGui);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_LeftAlt);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Space);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_RightAlt);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_RightCtrl);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_LeftArrow);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_DownArrow);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_RightArrow);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_NumLock);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_KeypadSlash);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_KeypadAsterisk);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_KeypadMinus);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad7);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad8);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad9);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_KeypadPlus);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad4);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad5);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad6);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad1);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad2);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad3);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_KeypadEnter);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Keypad0);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_KeypadComma);
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Add(RadioButton_Enter);
        }

        /// <summary>
        /// ComboBox_Macro_SelectionChanged
        /// </summary>
        private void ComboBox_Macro_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bReturn == true)
            {
                return;
            }

            // With unsaved steps the change is refused. A prompt is shown and the combo box is put
            // back to MacroNumber under bReturn, so the nested SelectionChanged exits immediately.
            if (HookHandle.Keyboard_bSaved == false)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;

                bReturn = true;
                ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber;
                bReturn = false;

                return;
            }

            // SelectedIndex is -1 while the combo box has no selection, for example after its
            // items are cleared or a selected item is replaced; that case is ignored.
            if (ComboBox_Macro.SelectedIndex >= 0 && ComboBox_Macro.SelectedIndex < 16)
            {
                // Before loading, the key highlight is forgotten, and the overlay and the disabled
                // record box stay until ReadMacroKeyIndex finds a key for the new macro.
                selectedKeyIndex = 255;
                SetBorder(true);
                this.CheckBox_MacroRecord.IsEnabled = false;

                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();

                // MacroNumber must change before ChangeMacro, since every scan and decode it runs
                // reads this value.
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber = ComboBox_Macro.SelectedIndex;
                ChangeMacro();                
            }
        }

        /// <summary>
        /// ChangeMacro
        /// </summary>
        private void ChangeMacro()
        {
            // Order matters. ReadMacroKeyIndex sets MacroKeyIndexReal, which ReadMacroKey uses to
            // highlight the key and EditMacro uses to decide whether to decode steps.
            ReadMacroKeyIndex();
            ReadMacroKey();
            EditMacro();            
        }

        /// <summary>
        /// ReadMacroKeyIndex
        /// </summary>
        private void ReadMacroKeyIndex()
        {
            // Finds the slot bound to MacroNumber. MacroKeyIndexReal is reset to 0 and the last
            // matching slot wins. With no match it stays 0, MacroKeyIndex keeps its old value, and
            // the overlay set by the caller stays up. The result is stored in
            // MacroKeyIndexReal_Array for the current macro.
            int i = 0;

            //從陣列讀取巨集按鍵號碼
            DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = Convert.ToByte(i);

            // The previous MacroKeyIndex is kept in MacroKeyIndexPre before the scan may overwrite
            // it.
            DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex;
            for (int j = 0; j < 1024; j += 4)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + j] == 16 && DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[(8 + j) + 3] == DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber)
                {
                    SetBorder(false);
                    this.CheckBox_MacroRecord.IsEnabled = true;

                    // A match at j 40, which is KeyMatrix[48], gives slot 10.
                    i = j / 4;
                    if (bFirst == true)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex = Convert.ToByte(i);
                        bFirst = false;
                    }
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex = Convert.ToByte(i);
                }
            }


            DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber] = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal;
        }

        private void ReadAllMacroKeyIndex()
        {
            // Runs the same scan as ReadMacroKeyIndex for each of the sixteen macros, storing the
            // last matching slot, or 0 when a macro has no key. It leaves MacroKeyIndexReal
            // holding the last macro's result.
            for (int Macronumber = 0; Macronumber < 16; Macronumber++)
            {
                int i = 0;

                //從陣列讀取巨集按鍵號碼
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = Convert.ToByte(i);
                for (int j = 0; j < 1024; j += 4)
                {
                    if (DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + j] == 16 && DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[(8 + j) + 3] == Macronumber)
                    {
                        i = j / 4;
                        DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = Convert.ToByte(i);
                    }
                }
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal_Array[Macronumber] = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal;
            }
        }

        /// <summary>
        /// ReadMacroKey
        /// </summary>
        private void ReadMacroKey()
        {
            // Clears all 102 button brushes, then highlights the button whose GK50_US slot equals
            // MacroKeyIndexReal and records it in selectedKeyIndex. If none matches,
            // selectedKeyIndex keeps its previous value.
            for (int i = 0; i < 102; i++)
            {
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50.GK50_US[i, 1])
                {
                    selectedKeyIndex = i;
                    // Each UI_Platform value has its own highlight colour, and the hover and click
                    // code repeat the same table. The tinted fills use alpha 33 of 255 (about 13
                    // %); platforms 3 and 4 use fill alpha 0, so only the stroke shows.
                    if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 126, 87, 197)); //7E57C5
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197)); //7E57C5
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }

                    // MacroKeyIndexPreTest tracks the slot of the last highlighted or clicked key,
                    // and the click handler compares it with the keys of the other macros.
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50.GK50_US[i, 1];
                }
            }
        }

        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            string[] ImportData;

            // Import reads the whole file, decrypts it to comma-separated text and fills the
            // device object's save buffers. A failure while decrypting, a field list that is too
            // short, or a field that is not a byte all land in the catch below.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                using (FileStream fs = File.OpenRead(openFileDialog.FileName))
                {
                    byte[] b = new byte[fs.Length];
                    fs.Read(b, 0, b.Length);

                    try
                    {
                    ImportData = (CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(b, 0, b.Length), true)).Split(',');
                    

                    // Field 0 must equal the current KeyboardType text, so a file exported for
                    // another keyboard type is rejected before any buffer changes.
                    if (ImportData[0] != Convert.ToString(DataCenter._MainWindow.KeyboardType))
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;                        
                        return;
                    }


                    HookHandle.Keyboard_MacroAllStepList.Clear();
                    HookHandle.Keyboard_myStringLists.Clear();                    

                    // Fields 1 to 1032 fill SaveKeyMatrix[0..1031], and fields 1033 to 2192 fill
                    // SaveMacroContent[0..1159], with field 1033 landing at index 0. This matches
                    // the layout Button_Export_Click writes; its trailing comma leaves one empty
                    // field that is not read.
                    for (int i = 1; i < 1033; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.SaveKeyMatrix[i - 1] = Convert.ToByte(ImportData[i]);
                    }

                    for (int i = 1033; i < 2193; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[i - 1 - 8 - 1024] = Convert.ToByte(ImportData[i]);
                    }

                    // bImport makes the EditMacro call below take its import branch when the
                    // current key is not bound. EditMacro clears the flag only when it reaches
                    // that branch.
                    DataCenter._MainWindow.Device_Keyboard_GK50.bImport = true;

                    EditMacro();
                    }
                    catch (Exception ex)
                    {
                        // Fields copied before the failure stay in the save buffers, and both step
                        // lists stay cleared if the type check had already passed.
                        DataCenter._MainWindow.WriteLog("Import Error" + ex.Message);
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Button_Export_Click
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string write_string = "";            

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            // The suggested file name is the text shown for the current macro.
            saveFileDialog1.FileName = ComboBox_Macro.Text;

            // The export text is the keyboard type, then 1032 SaveKeyMatrix bytes and 1160
            // SaveMacroContent bytes as decimal numbers, each followed by a comma. GK50_MacroData
            // runs before the buffers are read, and the text is built whether or not the dialog is
            // confirmed.
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData = Convert.ToString(DataCenter._MainWindow.KeyboardType) + ",";
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_MacroData();
            for (int i = 0; i < 1032; i++)
            {
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData = DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData + DataCenter._MainWindow.Device_Keyboard_GK50.SaveKeyMatrix[i] + ",";
            }

            for (int i = 0; i < 1160; i++)
            {
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData = DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData + DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[i] + ",";
            }

            write_string = DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData;

            saveFileDialog1.DefaultExt = ".txt";
            saveFileDialog1.Filter = "Text documents (.txt)|*.txt";

            if (saveFileDialog1.ShowDialog() == true)
            {
                // An existing target first has its attributes reset to Normal and is then deleted,
                // so a read-only file does not block the write.
                if (File.Exists(saveFileDialog1.FileName))
                {
                    File.SetAttributes(saveFileDialog1.FileName, FileAttributes.Normal);
                    File.Delete(saveFileDialog1.FileName);
                }                                

                // Only the encrypted form is written; Button_Import_Click decrypts it with the
                // same CryptorEngine flag.
                File.WriteAllText(saveFileDialog1.FileName, CryptorEngine.Encrypt(write_string, true));
            }
        }

        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the delay box switches recording to the fixed-delay mode.
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Together with TextBox_PreviewTextInput and the blocked clipboard commands, this limits
        /// the delay box to digits and editing keys.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift state is kept in HookHandle.Keyboard_bApplyShift across key events, and
            // TextBox_AssignDelayTime_PreviewKeyUp clears it.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = true;
            }


            // While Shift is held every key is swallowed, so Shift with 1 cannot enter a symbol.
            // Otherwise only top-row and keypad digits (also when the IME processed them),
            // Backspace, Delete and the left and right arrows get through.
            if (HookHandle.Keyboard_bApplyShift == true ||
                ((e.Key < Key.D0 || e.Key > Key.D9) &&
                (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) &&
                e.Key != Key.Back &&
                e.Key != Key.Delete &&
                e.Key != Key.Left &&
                e.Key != Key.Right))
            {
                //禁止輸入
                e.Handled = true;                
            }
        }

        /// <summary>
        /// Any input text containing a non-digit, such as "1a", is rejected as a whole.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //正規表達式,只允許輸入數字
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        private void TextBox_AssignDelayTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = false;
            }
        }

        /// <summary>
        /// Caps the delay at 65535, so "70000" becomes "65535". Setting Text raises TextChanged
        /// again, and the second pass leaves the capped value alone.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text != "")
                {
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 65535)
                    {
                        TextBox_AssignDelayTime.Text = "65535";
                    }
                }            
            }
            catch (Exception ex)
            {
                // Text too large for Int32, such as "99999999999", makes Convert.ToInt32 throw;
                // the input is logged and the box is reset to "0".
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }

        /// <summary>
        /// Low-level keyboard hook callback installed by CheckBox_MacroRecord_Checked. It turns
        /// each new key-down or key-up into a step, ignores repeats of a held key, and ends
        /// recording at the twentieth step.
        /// </summary>
        public int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            // lParam points to the hook's key data; only vkCode is read from it.
            HookHandle.KeyboardHookStruct keyboardHookStruct = (HookHandle.KeyboardHookStruct)
                                Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            // No step is added unless a branch below sets Keyboard_ShowString.
            HookHandle.Keyboard_ShowString = false;

            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)  
            {
                HookHandle.Keyboard_KeyPress = keyboardHookStruct.vkCode;
                // Key-downs with the listed virtual-key codes are ignored and never become steps.
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 193 && HookHandle.Keyboard_KeyPress != 235 && HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Keyboard_IsDown = true;
                    // Holding a key sends repeated key-downs with the same code, so only a code
                    // that differs from the last recorded press adds a step. Only such a press
                    // raises Keyboard_PressCount, the count of keys taken as held.
                    if (HookHandle.Keyboard_tempKeyPress != HookHandle.Keyboard_KeyPress)
                    {
                        HookHandle.Keyboard_ShowString = true;
                        HookHandle.Keyboard_PressCount++;
                    }
                    else
                    {
                        HookHandle.Keyboard_ShowString = false;
                    }
                    HookHandle.Keyboard_ButtonDown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP) 
            {
                HookHandle.Keyboard_KeyRelease = keyboardHookStruct.vkCode;
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 193 && HookHandle.Keyboard_KeyPress != 235 && HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " " ;
                    HookHandle.Keyboard_IsDown = false;
                    // A release is recorded unless it repeats the code of the last recorded
                    // release.
                    if (HookHandle.Keyboard_tempKeyRelease != HookHandle.Keyboard_KeyRelease)
                    {
                        HookHandle.Keyboard_ShowString = true;
                    }
                    else 
                    {
                        HookHandle.Keyboard_ShowString = false;
                    }
                    HookHandle.Keyboard_ButtonDown = false;

                    // Every accepted key-up lowers the held count, even one that adds no step.
                    HookHandle.Keyboard_PressCount--;
                }
            }
          
            // Delay rules: the first step in the list gets 0; timed mode uses the floored
            // milliseconds since the previous step; fixed mode uses the box value on presses and 0
            // on releases.
            if (HookHandle.Keyboard_ShowString)
            {
                double DelayTime = 0;
                endTime = DateTime.Now;

                if (HookHandle.Keyboard_MacroAllStepList.Count == 0)
                {
                    DelayTime = 0;
                }
                else if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    // For example, a release 153.7 ms after the previous step records 153.
                    DelayTime = Math.Floor((endTime - beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty box is set to "0", and this step keeps delay 0.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                        Border_Caret.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        if (HookHandle.Keyboard_IsDown == true)
                        {
                            DelayTime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                        }
                        else
                        {
                            DelayTime = 0;

                        }
                    }
                }

                // The timer restarts at every recorded step, so each delay is measured from the
                // step before it.
                beginTime = DateTime.Now;

                // Step text uses Scan2Hid's name for the virtual-key code, and the stored HID code
                // comes from the same object.
                HookHandle.Keyboard_KeyString = HookHandle.Keyboard_KeyString + DataCenter._MainWindow.Scan2Hid.Transfrom_string(keyboardHookStruct.vkCode);
                HookHandle.MacroOneStep IdleStep = new HookHandle.MacroOneStep(0);
                // The step is added before its fields are filled, so the IndexOf lookup below
                // finds it; the first recorded row gets index 1. This depends on the ListView
                // being bound to this list, which the Checked handler does.
                HookHandle.Keyboard_MacroAllStepList.Add(IdleStep);
                
                IdleStep.instruction = HookHandle.Keyboard_KeyString;
                IdleStep._delaytime = Convert.ToInt32(DelayTime);
                IdleStep.KeyboardHIDCode = Convert.ToByte(DataCenter._MainWindow.Scan2Hid.Transfrom(keyboardHookStruct.vkCode));
                IdleStep.index = ListView_MacroSetting.Items.IndexOf(IdleStep) + 1;

                ListView_MacroSetting.ScrollIntoView(IdleStep);  

                HookHandle.Keyboard_myStringLists.Add(IdleStep.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(IdleStep.instruction);
                HookHandle.Keyboard_myStringLists.Add(IdleStep._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(IdleStep.KeyboardHIDCode.ToString());

                // The last recorded press or release code is remembered so that the next event can
                // be compared with it.
                HookHandle.Temp_Keyboard_ButtonDown = HookHandle.Keyboard_ButtonDown;
                if (HookHandle.Keyboard_IsDown == true)
                {
                    HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                }
                else
                {
                    HookHandle.Keyboard_tempKeyRelease = HookHandle.Keyboard_KeyRelease;
                }

                // Once no counted key is held, the remembered codes are reset, so pressing the
                // same key again records a new step.
                if (HookHandle.Keyboard_PressCount == 0)
                {
                    HookHandle.Keyboard_tempKeyPress = 0;
                    HookHandle.Keyboard_tempKeyRelease = 0;
                    HookHandle.Keyboard_KeyPress = 0;
                    HookHandle.Keyboard_KeyRelease = 0;
                }


                // Keyboard_MacroCount was reset when recording began. The twentieth step sets
                // Keyboard_MacroStop and unchecks the record box; because that flag is set, the
                // Unchecked handler removes the hook even though the last input came from the
                // keyboard.
                HookHandle.Keyboard_MacroCount++;

                if (HookHandle.Keyboard_MacroCount >= 20)
                {
                    HookHandle.Keyboard_MacroStop = true;
                    this.CheckBox_MacroRecord.IsChecked = false;

                    DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) + " 20";
                    DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                }
            }

            return 0;

        }

        /// <summary>
        /// Moves the selected row up by swapping the text, delay and HID strings of rows Si and Si
        /// - 1 in the flat list. The index strings stay in place, so numbering keeps its order.
        /// Keyboard_bSaved is cleared even when nothing moves.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int Si = ListView_MacroSetting.SelectedIndex;
            
            if (Si >= 1)
            {
                HookHandle.Keyboard_bSaved = false;

                HookHandle.MacroOneStep IdleStep = new HookHandle.MacroOneStep(0);
                // Row r occupies flat entries 4r to 4r + 3 as index, text, delay and HID. With Si
                // 2, the swap exchanges entries 9 to 11 with entries 5 to 7.
                IdleStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[((Si - 1) * 4) + 2]);
                IdleStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[((Si - 1) * 4) + 3]);
                IdleStep.instruction = HookHandle.Keyboard_myStringLists[((Si - 1) * 4) + 1];

                HookHandle.Keyboard_myStringLists[((Si - 1) * 4) + 2] = HookHandle.Keyboard_myStringLists[(Si * 4) + 2];
                HookHandle.Keyboard_myStringLists[((Si - 1) * 4) + 3] = HookHandle.Keyboard_myStringLists[(Si * 4) + 3];
                HookHandle.Keyboard_myStringLists[((Si - 1) * 4) + 1] = HookHandle.Keyboard_myStringLists[(Si * 4) + 1];

                HookHandle.Keyboard_myStringLists[(Si * 4) + 2] = IdleStep._delaytime.ToString(); ;
                HookHandle.Keyboard_myStringLists[(Si * 4) + 3] = IdleStep.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[(Si * 4) + 1] = IdleStep.instruction;

                // The displayed list is rebuilt from the flat strings rather than edited in place,
                // so both stay in the same order.
                HookHandle.Keyboard_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep ReadStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(ReadStep);

                    ReadStep._delaytime = Int32.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    ReadStep.index = Int32.Parse(HookHandle.Keyboard_myStringLists[i]);
                    ReadStep.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    ReadStep.KeyboardHIDCode = Convert.ToByte(HookHandle.Keyboard_myStringLists[i + 3]);

                    ListView_MacroSetting.ScrollIntoView(ReadStep);
                }

                // The selection follows the moved row. Its container may not be generated yet,
                // hence the null-conditional call to Focus.
                ListView_MacroSetting.SelectedIndex = Si - 1;
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (Si == 0)
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Mirror of the upward move: rows Si and Si + 1 exchange their text, delay and HID
        /// strings.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int Si = ListView_MacroSetting.SelectedIndex;

            // Only rows before the last can move down; with 3 rows (12 strings), Si may be 0 or 1.
            if (Si >= 0 && Si < HookHandle.Keyboard_myStringLists.Count / 4 - 1)
            {
                HookHandle.Keyboard_bSaved = false;

                HookHandle.MacroOneStep IdleStep = new HookHandle.MacroOneStep(0);
                IdleStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[((Si + 1) * 4) + 2]);
                IdleStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[((Si + 1) * 4) + 3]);
                IdleStep.instruction = HookHandle.Keyboard_myStringLists[((Si + 1) * 4) + 1];

                HookHandle.Keyboard_myStringLists[((Si + 1) * 4) + 2] = HookHandle.Keyboard_myStringLists[(Si * 4) + 2];
                HookHandle.Keyboard_myStringLists[((Si + 1) * 4) + 3] = HookHandle.Keyboard_myStringLists[(Si * 4) + 3];
                HookHandle.Keyboard_myStringLists[((Si + 1) * 4) + 1] = HookHandle.Keyboard_myStringLists[(Si * 4) + 1];

                HookHandle.Keyboard_myStringLists[(Si * 4) + 2] = IdleStep._delaytime.ToString(); ;
                HookHandle.Keyboard_myStringLists[(Si * 4) + 3] = IdleStep.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[(Si * 4) + 1] = IdleStep.instruction;

                HookHandle.Keyboard_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep ReadStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(ReadStep);

                    ReadStep._delaytime = Int32.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    ReadStep.index = Int32.Parse(HookHandle.Keyboard_myStringLists[i]);
                    ReadStep.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    ReadStep.KeyboardHIDCode = Convert.ToByte(HookHandle.Keyboard_myStringLists[i + 3]);

                    ListView_MacroSetting.ScrollIntoView(ReadStep);
                }

                ListView_MacroSetting.SelectedIndex = Si + 1;
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (Si >= 0 && Si == HookHandle.Keyboard_MacroAllStepList.Count - 1)
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Deletes the selected row by shifting later rows up one place inside the flat list,
        /// renumbering indexes from 0 and dropping the last four strings; the displayed list is
        /// then rebuilt.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int Si = ListView_MacroSetting.SelectedIndex;

            if (Si >= 0)
            {
                HookHandle.Keyboard_bSaved = false;

                HookHandle.Keyboard_MacroAllStepList.Clear();
                
                int Ss = HookHandle.Keyboard_myStringLists.Count;
                int SsrcCount = 0;
                int SsrcCount1 = 0;
                // With rows A, B and C and Si 1, entries 0 to 3 keep A with index 0. At
                // destination 4 the source jumps to 8, so C moves there with index 1. The loop
                // stops before 8 and the last four strings are removed, leaving A and C.
                for (int destCount = 0; destCount < HookHandle.Keyboard_myStringLists.Count - 4; destCount += 4)
                {
                    if (destCount == (Si * 4))
                    {
                        SsrcCount = SsrcCount + 4;
                    }                    

                    HookHandle.Keyboard_myStringLists[destCount] = SsrcCount1.ToString();
                    HookHandle.Keyboard_myStringLists[destCount + 1] = HookHandle.Keyboard_myStringLists[SsrcCount + 1];
                    HookHandle.Keyboard_myStringLists[destCount + 2] = HookHandle.Keyboard_myStringLists[SsrcCount + 2];
                    HookHandle.Keyboard_myStringLists[destCount + 3] = HookHandle.Keyboard_myStringLists[SsrcCount + 3];
                    SsrcCount = SsrcCount + 4;
                    SsrcCount1++;
                }

                // Removing from the end backwards keeps each index valid, since every RemoveAt
                // here targets the current last entry.
                HookHandle.Keyboard_myStringLists.RemoveAt(Ss - 1);                
                HookHandle.Keyboard_myStringLists.RemoveAt(Ss - 2);
                HookHandle.Keyboard_myStringLists.RemoveAt(Ss - 3);
                HookHandle.Keyboard_myStringLists.RemoveAt(Ss - 4);


                for (int destCount = 0; destCount < HookHandle.Keyboard_myStringLists.Count; destCount += 4)
                {
                    HookHandle.MacroOneStep IdleStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(IdleStep);

                    IdleStep._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[destCount + 2]);
                    IdleStep.index = int.Parse(HookHandle.Keyboard_myStringLists[destCount]);
                    IdleStep.instruction = HookHandle.Keyboard_myStringLists[destCount + 1];
                    IdleStep.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[destCount + 3]);

                    ListView_MacroSetting.ScrollIntoView(IdleStep);
                }


                // After the last row is deleted, the old index is past the end, so the selection
                // comes back as -1 and the new last row is chosen instead; UpdateLayout generates
                // its container before focusing. An emptied list leaves nothing selected.
                ListView_MacroSetting.SelectedIndex = Si;

                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Keyboard_MacroAllStepList.Count - 1;

                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Saving with steps writes the macro to the device; saving an empty list deletes the
        /// current macro from the device instead. The overlay set here keeps save and clear
        /// disabled until the worker's UI-thread callback removes it.
        /// </summary>
        private void Button_MacroSave_Click(object sender, RoutedEventArgs e)
        {
            if (HookHandle.Keyboard_myStringLists.Count > 0)
            {
                SetBorder(true);

                Thread_Reset = new Thread(MacroIllumination);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();                
            }
            else if (HookHandle.Keyboard_myStringLists.Count == 0)
            {
                SetBorder(true);

                Thread_Reset = new Thread(MacroIllumination_Delete);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread. After a 100 ms pause the device work is invoked on the UI
        /// thread, so the overlay set by the click handler can render before that call occupies the
        /// UI thread.
        /// </summary>
        private void MacroIllumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(() =>
            {
                HookHandle.Keyboard_bSaved = true;

                // The key chosen on the layout, MacroKeyIndex, becomes both MacroKeyIndexReal and
                // MacroKeyIndexPre before SetMacro runs. The saved slot is then stored for this
                // macro so the click handler's conflict check sees it.
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex;
                DataCenter._MainWindow.Device_Keyboard_GK50.SetMacro();

                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber] = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal;

                SetBorder(false);
            });
        }

        /// <summary>
        /// Save path for an empty list: it deletes the current macro on the device, empties both
        /// step collections and marks the state saved.
        /// </summary>
        private void MacroIllumination_Delete()
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(() =>
            {
                HookHandle.Keyboard_bSaved = true;
                DataCenter._MainWindow.Device_Keyboard_GK50.DeleteMacro(DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber);

                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();

                SetBorder(false);
            });
        }        

        /// <summary>
        /// Clear deletes the current macro on the device, empties the lists, removes all key
        /// highlights and disables recording. The overlay stays until a key is clicked or a macro
        /// with a bound key is loaded.
        /// </summary>
        private void Button_MacroClear_Click(object sender, RoutedEventArgs e)
        {            
            SetBorder(true);

            Thread_Reset = new Thread(ClearIllumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        private void ClearIllumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.Invoke(() =>
            {
                HookHandle.Keyboard_bSaved = true;
                DataCenter._MainWindow.Device_Keyboard_GK50.DeleteMacro(DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber);
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();

                // With selectedKeyIndex at 255, the test below holds for every button, so all 102
                // highlights are cleared.
                selectedKeyIndex = 255;
                for (int i = 0; i < 102; i++)
                {

                    if (selectedKeyIndex != i)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                    }
                }

                this.CheckBox_MacroRecord.IsEnabled = false;
            });
        }

        /// <summary>
        /// TextBox_PreviewExecuted_CtrlV
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste, copy and cut are blocked, so text can enter these boxes only through the key
            // filters.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                //停用CTRL+V,CTRL+X,CTRL+C
                e.Handled = true;
            }
        }

        /// <summary>
        /// TextBox_PreviewMouseRightButtonUp
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            //停用滑鼠右鍵
            e.Handled = true;
        }
        

        /// <summary>
        /// Starts recording only when the last input came from a device other than the keyboard;
        /// toggling the box from the keyboard installs no hook.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if ((InputManager.Current.MostRecentInputDevice is KeyboardDevice) == false)
            {
                HookHandle.Keyboard_MacroStop = false;
                HookHandle.Keyboard_MacroCount = 0;

                HookHandle.Keyboard_bSaved = false;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;

                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                // Recording always starts from an empty macro: both collections are cleared after
                // the ListView is rebound.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();

                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is kept in HookHandle.m_KbdHookProc so it stays referenced for
                    // as long as the native hook can call it. A delegate referenced only locally
                    // could be garbage-collected while still hooked.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                // Delay mode, save, clear, import and export stay disabled until recording ends.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;

                Button_MacroSettingSave.IsEnabled = false;
                Button_MacroSettingClear.IsEnabled = false;
                Button_Macro_Import.IsEnabled = false;
                Button_Macro_Export.IsEnabled = false;                                

                SetBorder(true);
            }
        }

        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking from the keyboard is undone unless the 20-step limit caused it, because
            // keys pressed now are being recorded. The re-check raises the Checked handler, whose
            // keyboard test skips reinstalling the hook, so the existing hook keeps running.
            if ((InputManager.Current.MostRecentInputDevice is KeyboardDevice) && (HookHandle.Keyboard_MacroStop == false))
            {
                this.CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {                
                Canvas_Commands_MainItem.IsEnabled = true;

                HookHandle.Keyboard_MacroCount = 0;

                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;                
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                // The hook is removed and its handle zeroed before the controls are re-enabled.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);//卸裝鍵盤鉤取
                HookHandle.m_KbdHookHandle = 0;

                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;

                Button_MacroSettingSave.IsEnabled = true;
                Button_MacroSettingClear.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;                

                SetBorder(false);
            }
        }

        /// <summary>
        /// Builds the button list on demand if it is empty, then gives the platform highlight
        /// colour to whichever of the 102 buttons is under the pointer.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US.Count == 0)
            {
                RadioButtonList();
            }

            for (int i = 0; i < 102; i++)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].IsMouseOver == true)
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 126, 87, 197));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197)); ;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59)); ;
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59)); ;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }                                            
                }
            }                        
        }

        /// <summary>
        /// Undoes the hover colouring applied by MouseEnter.
        /// </summary>
        private void MouseLeave(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < 102; i++)
            {
                // The selected key (selectedKeyIndex) keeps its highlight; every other key is cleared when the
                // pointer leaves.
                if (selectedKeyIndex != i)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                    DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                }
            }
        }

        /// <summary>
        /// Handles a key click. The clicked button's slot is refused if another macro is already
        /// bound to it; otherwise it becomes this macro's key, is highlighted, recording is
        /// re-enabled and the steps are decoded again.
        /// </summary>
        private void PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {            
            // If no button is under the pointer, MacroKeyIndexPreTest keeps its value from the
            // last highlight or click.
            for (int i = 0; i < 102; i++)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].IsMouseOver == true)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50.GK50_US[i, 1];
                }
            }

            bool blCheck = false;
            // Conflict check against MacroKeyIndexReal_Array, skipping the current macro. If macro
            // 3 is bound to slot 40 while macro 5 is being edited, clicking a button whose GK50_US
            // slot is 40 shows the prompt and leaves MacroKeyIndex as it was.
            for (int i = 0; i < 16; i++)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPreTest == DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal_Array[i] && i != DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber)
                {                    
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex;
                    blCheck = true;                    
                }
            }


            if (blCheck == true)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckMacro") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;                
                return;
            }
            else
            {
                // Without a conflict, the clicked slot becomes MacroKeyIndex, the key that
                // MacroIllumination binds on save.
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPreTest;
                
            }

            // Repaints the layout: every button is cleared, and the one under the pointer gets the
            // platform colour and becomes selectedKeyIndex.
            for (int i = 0; i < 102; i++)
            {
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].IsMouseOver == true)
                {
                    selectedKeyIndex = i;
                    if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 126, 87, 197));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59)); ;
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59)); ;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }                                       
                }
            }

            // A chosen key removes the overlay, re-enables save, clear and recording, and unchecks
            // the record box.
            SetBorder(false);
            this.CheckBox_MacroRecord.IsEnabled = true;
            this.CheckBox_MacroRecord.IsChecked = false;

            // MacroKeyIndexReal is set to the clicked slot before EditMacro, so steps are decoded
            // only if this macro is already bound to that slot in KeyMatrix. Otherwise the list
            // stays empty unless an import is pending.
            for (int i = 0; i < 102; i++)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].IsMouseOver == true)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK50.GK50_US[i, 1];
                }
            }

            EditMacro();

            DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex;
        }

        /// <summary>
        /// Blocks the UI thread for 200 ms on every row selection change; nothing else is done
        /// here.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }
        /// <summary>
        /// Scrolls sss by the wheel delta: one notch away from the user (Delta 120) lowers the
        /// vertical offset by 120.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double yadjust = ((MouseWheelEventArgs)e).Delta;
            double currVerticalOffset = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(currVerticalOffset - yadjust);
        }
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is registered with handledEventsToo set to true, so the wheel still
            // scrolls sss after an inner element has already handled the event.
            sss.AddHandler(UIElement.MouseWheelEvent, new RoutedEventHandler(this.MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Selecting row 7 or later scrolls sss to 72 units for each row past the seventh; row
            // 9 gives offset 144.
            if (ListView_MacroSetting.SelectedIndex >= 7)
            {
                sss.ScrollToVerticalOffset((ListView_MacroSetting.SelectedIndex - 7) * 72);
            }
        }

        /// <summary>
        /// Creates the keyboard-type folder under GearPath before the names file is written into
        /// it.
        /// </summary>
        private void DirectoryDetect()
        {
            if (Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString()) == false)
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString());
        }

        /// <summary>
        /// Enters rename mode. It swaps the button style, shows the disabling border, disables the
        /// command area and shows the rename box with focus; the box's GotFocus handler fills in
        /// the current name.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;
            // The box is shifted left by the rendered width of the device-name text plus 430
            // units.
            TextBox_RenameMacro.Margin = new Thickness(-DeviceType.ActualWidth - 430, 0, 0, 0);
            this.Border_Disable.Visibility = Visibility.Visible;
            Canvas_Commands_MainItem.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Leaving rename mode saves the name. Blank or whitespace text falls back to the localized
        /// "Macro n" label; the name then replaces this macro's entry, and all sixteen names are
        /// written as one comma-joined line.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;
            this.Border_Disable.Visibility = Visibility.Collapsed;
            Canvas_Commands_MainItem.IsEnabled = true;
            Button_RenameMacro.IsEnabled = true;

            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;

            if (String.IsNullOrEmpty(TextBox_RenameMacro.Text) || String.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
            {
                TextBox_RenameMacro.Text = (this.TryFindResource("T_String_Macro_") as string) + " " + (ComboBox_Macro.SelectedIndex + 1).ToString();
            }
            DirectoryDetect();

            int MacroStringNumber = ComboBox_Macro.SelectedIndex;

            String MacroStringBuffer = "";
            
            List_MacroName[MacroStringNumber] = TextBox_RenameMacro.Text;                        
            for (int i = 0; i < List_MacroName.Length; i++)
            {
                if (i == 0)
                {
                    MacroStringBuffer = List_MacroName[i];
                }
                else
                {
                    MacroStringBuffer = MacroStringBuffer + "," + List_MacroName[i];
                }
            }
            // FileMode.Create truncates an existing file, so the single line written becomes its
            // whole content.
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro", FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine(MacroStringBuffer);
                }
            }
            // bRename is true only while the combo item is replaced and reselected. Replacing the
            // selected item can drop the selection to -1, which the selection handler ignores. The
            // index is then set again, which reloads the macro when nothing is unsaved.
            DataCenter._MainWindow.Device_Keyboard_GK50.bRename = true;
            ComboBox_Macro.Items[MacroStringNumber] = TextBox_RenameMacro.Text;
            ComboBox_Macro.SelectedIndex = MacroStringNumber;
            DataCenter._MainWindow.Device_Keyboard_GK50.bRename = false;

            Border_Caret.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Prefills the rename box with the name shown in the combo box and selects all of it, so
        /// typing replaces it.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            TextBox_RenameMacro.Text = ComboBox_Macro.SelectedValue.ToString();
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }
        /// <summary>
        /// Return or Tab ends rename mode and saves with the same steps as
        /// Button_RenameMacro_Unchecked, and also re-enables the record box.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Canvas_Commands_MainItem.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                this.CheckBox_MacroRecord.IsEnabled = true;
                Button_RenameMacro.IsChecked = false;
                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_RenameMacro.Visibility = Visibility.Collapsed;

                if (String.IsNullOrEmpty(TextBox_RenameMacro.Text) || String.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
                {
                    TextBox_RenameMacro.Text = (this.TryFindResource("T_String_Macro_") as string) + " " + (ComboBox_Macro.SelectedIndex + 1).ToString();
                }
                DirectoryDetect();

                int MacroStringNumber = ComboBox_Macro.SelectedIndex;

                String MacroStringBuffer = "";

                List_MacroName[MacroStringNumber] = TextBox_RenameMacro.Text;
                for (int i = 0; i < List_MacroName.Length; i++)
                {
                    if (i == 0)
                    {
                        MacroStringBuffer = List_MacroName[i];
                    }
                    else
                    {
                        MacroStringBuffer = MacroStringBuffer + "," + List_MacroName[i];
                    }
                }
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro", FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(MacroStringBuffer);
                    }
                }
                DataCenter._MainWindow.Device_Keyboard_GK50.bRename = true;
                ComboBox_Macro.Items[MacroStringNumber] = TextBox_RenameMacro.Text;
                ComboBox_Macro.SelectedIndex = MacroStringNumber;
                DataCenter._MainWindow.Device_Keyboard_GK50.bRename = false;

                Border_Caret.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Losing focus only hides the box and the caret overlay; no name is saved here.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// RadioButton_AssignDelayTime_Checked
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // The style of the "ms" label follows the checked state of the fixed-delay radio
            // button.
            Text_ms.Style = this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;
        }

        /// <summary>
        /// RadioButton_AssignDelayTime_UnChecked
        /// </summary>
        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
        }

        /// <summary>
        /// SetBorder
        /// </summary>
        private void SetBorder(bool result)
        {
            // Passing true shows the _Border overlay and disables save and clear; false hides it
            // and enables them. Callers pass true while device work runs or no key is bound, and
            // false once a key is known or the work is done.
            if (result == true)
            {
                _Border.Visibility = System.Windows.Visibility.Visible;
                Button_MacroSettingSave.IsEnabled = false;
                Button_MacroSettingClear.IsEnabled = false;
            }
            else
            {
                _Border.Visibility = System.Windows.Visibility.Collapsed;
                Button_MacroSettingSave.IsEnabled = true;
                Button_MacroSettingClear.IsEnabled = true;
            }
        }
    }
}
