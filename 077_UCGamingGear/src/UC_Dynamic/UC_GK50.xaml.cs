/*
 * Edits the keyboard macros held by the shared device object. It decodes a slot's stored bytes
 * into steps, records new steps through a low-level keyboard hook, lets steps be moved or deleted,
 * and saves, clears, imports or exports them. Two stores hold the steps:
 * HookHandle.Keyboard_MacroAllStepList is bound to the list view, and
 * HookHandle.Keyboard_myStringLists keeps four strings per step that the move and delete buttons
 * edit before rebuilding the bound list. Each slot is tied to one key, found by scanning the key
 * matrix or picked by clicking a key shape. HookHandle.Keyboard_bSaved blocks closing or switching
 * slots while edits are unsaved.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GK50.xaml
    /// </summary>
    public partial class UC_GK50 : System.Windows.Controls.UserControl
    {
        //Macro timer
        private DateTime beginTime = DateTime.Now;
        /// <summary>
        /// endTime is stamped when a recorded key event is kept, and beginTime is reset right after
        /// it, so in record-delay mode each step's delay is the whole milliseconds since the
        /// previous kept event.
        /// </summary>
        private DateTime endTime;
        
        /// <summary>
        /// Set while ComboBox_Macro_SelectionChanged puts the old selection back, so the selection
        /// change that this itself raises returns at once instead of showing the prompt again.
        /// </summary>
        bool bReturn = false;
        /// <summary>
        /// Sixteen display names, one per slot, replaced by the fields of the names file when it
        /// exists; an empty entry makes the combo show the localized default label with the 1-based
        /// slot number.
        /// </summary>
        private string[] List_MacroName = {"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// Caret rectangle inside the focused text box, refreshed by ChangeCaretPos on each
        /// selection change.
        /// </summary>
        private System.Windows.Rect Rect_Caret;
        /// <summary>
        /// Origin of the focused text box mapped into Canvas_PopContent; the caret offset is added
        /// to it to place Border_Caret.
        /// </summary>
        private System.Windows.Point Point_Caret;
        /// <summary>
        /// True between a text box's GotFocus and LostFocus; ChangeCaretPos only makes the drawn
        /// caret visible while this is set.
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// While true, the next ReadMacroKeyIndex that finds a key bound to the current slot copies
        /// it into MacroKeyIndex and clears this flag; each slot change sets it again.
        /// </summary>
        bool bFirst = true;

        /// <summary>
        /// Holds the most recent worker started by the save or clear buttons; each click replaces
        /// the reference without waiting on the previous worker.
        /// </summary>
        private Thread Thread_Reset = null;
        /// <summary>
        /// Position of the highlighted key shape in GK50_RadioButtonList_US; 255 lies outside the 0
        /// to 101 range of shapes, so no shape counts as selected and MouseLeave clears them all.
        /// </summary>
        int selectedKeyIndex = 255;

        /// <summary>
        /// Device calls come first, because EditMacro and the key-index scans below read KeyMatrix
        /// and the macro buffers of the same device object.
        /// </summary>
        public UC_GK50()
        {
            InitializeComponent();

            DataCenter._MainWindow.Device_Keyboard_GK50.IsDeviceConnect();
            DataCenter._MainWindow.Device_Keyboard_GK50.LoadDataFromProfile();
            DataCenter._MainWindow.Device_Keyboard_GK50.ReadFWVersion();

            // The version text is the localized prefix followed by the device object's Version,
            // read by ReadFWVersion just above.
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Keyboard_GK50.Version;
            DeviceType.Text = "VIGOR GK50";

            // Fills the step list for the device's current slot; RadioButtonList runs after it, so
            // this first pass does not touch any key shape.
            EditMacro();

            // Registers the 102 key shapes into the device object's list; their positions later
            // index into GK50_US.
            RadioButtonList();
            
            string tx = "";
           
            // The names file lives in a folder named after the keyboard type and holds one
            // comma-separated line; only that first line is read.
            if(File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro"))
            {
                using (StreamReader myStreamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro"))
                {
                    // A file with no line gives null here, which becomes an empty string and so a
                    // single empty field.
                    tx = myStreamReader.ReadLine() ?? "";
                    myStreamReader.Close();
                }

                // Split keeps empty fields. "a,,c" gives three entries, and an empty entry falls
                // back to the default label below. The loop reads sixteen entries, so an empty file
                // or a line with fewer than sixteen fields is padded with empty names.
                List_MacroName = tx.Split(',');
                // Longer lines are kept whole, so List_MacroName can hold more than sixteen names;
                // only the first sixteen appear in the combo, but the rename handlers write all of
                // them back.
                if (List_MacroName.Length < 16) List_MacroName = List_MacroName.Concat(Enumerable.Repeat("", 16 - List_MacroName.Length)).ToArray();
            }
            
            ComboBox_Macro.Items.Clear();
            // Exactly sixteen combo entries are added, one per slot, so a combo index and a slot
            // number are the same value.
            for (int i = 0; i < 16; i++)
            {
                tx = List_MacroName[i];

                if (tx != "")
                    ComboBox_Macro.Items.Add(tx);
                else
                    ComboBox_Macro.Items.Add((this.TryFindResource("T_String_Macro_") as string) + (i + 1).ToString());
            }
            // Selecting the device's current slot keeps the combo in step with MacroNumber, which
            // EditMacro has already used for decoding.
            ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber;

            // The localized press and release words are handed to the device object for its own
            // use.
            DataCenter._MainWindow.Device_Keyboard_GK50.String_Press = this.TryFindResource("T_String_Press") as string;
            DataCenter._MainWindow.Device_Keyboard_GK50.String_Release = this.TryFindResource("T_String_Release") as string;

            // Builds MacroKeyIndexReal_Array for all sixteen slots; afterwards MacroKeyIndexReal
            // holds the value found for slot 15, not for the current slot.
            ReadAllMacroKeyIndex();
        }
        #region UserControl Event

        /// <summary>
        /// Closing is refused while edits are unsaved: the apply prompt is shown and the control
        /// stays. Otherwise the description panel comes back when its Tag is "1", the main canvas
        /// is emptied, the pop window hidden and DeviceType set to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (!HookHandle.Keyboard_bSaved)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
            }
            else
            {
                // Tag is compared as text, so the panel is shown again only when it was marked
                // with the string "1".
                if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
                {
                    DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
                }

                //清空canvas
                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            }
        }

        /// <summary>
        /// Reloads the profile data every time the control is loaded, in addition to the load done
        /// in the constructor.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Keyboard_GK50.LoadDataFromProfile();

            Console.WriteLine("profile Process_Timer start");
        }
        /// <summary>
        /// Moves the drawn caret whenever the caret or selection of a text box changes.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Places Border_Caret over the caret of the given box in Canvas_PopContent coordinates,
        /// using the canvas of DataCenter._GK50 rather than this instance.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // GetRectFromCharacterIndex returns a rectangle with infinite coordinates when the box
            // has no layout yet; in that case nothing is moved or shown.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // The box origin is mapped into the canvas, then the caret offset inside the box
                // is added on the next lines.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GK50.Canvas_PopContent);
                // The drawn caret is 8 units shorter than the line and moved down 4, trimming 4 at
                // top and bottom; a 30-unit line gives a 22-unit caret starting 4 below the line's
                // top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Losing focus always hides the caret, whatever ChangeCaretPos last did, and clears
            // the flag so it stays hidden until focus returns.
            Border_Caret.Visibility = Visibility.Hidden;
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion UserControl Event

        #region Function

        /// <summary>
        /// Rebuilds both step stores for the current slot. It scans the key matrix for an entry
        /// bound to this slot at MacroKeyIndexReal and sets bSettingKey only when one is there.
        /// With bSettingKey it decodes the slot's stored bytes; without it, a pending import
        /// flagged by bImport is decoded from SaveMacroContent; otherwise both lists stay empty.
        /// </summary>
        private void EditMacro()
        {
            // Both stores are emptied first, so a slot with no bound key or no pending import
            // shows an empty list.
            HookHandle.Keyboard_MacroAllStepList.Clear();
            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
            HookHandle.Keyboard_myStringLists.Clear();

            // Entry n of the key matrix starts at byte 8 + 4n, and the loop visits n from 0 to
            // 255; an entry is bound to a slot when its first byte is 0x10 and its fourth byte
            // equals the slot number.
            for (int i = 0; i < 1024; i += 4)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + i] == 0x10 && DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + i + 3] == DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber)
                {                   
                    // Matches at other positions and non-matching entries reset the flag, and the
                    // loop stops at the match at MacroKeyIndexReal; with MacroKeyIndexReal 5 only
                    // the entry at i = 20, bytes 28 to 31, can set it.
                    if (i == DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal * 4)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.bSettingKey = true;
                        break;
                    }
                    else
                        DataCenter._MainWindow.Device_Keyboard_GK50.bSettingKey = false;
                }
                else
                    DataCenter._MainWindow.Device_Keyboard_GK50.bSettingKey = false;
            }

            if (DataCenter._MainWindow.Device_Keyboard_GK50.bSettingKey)
            {
                int int_Count = 0;
                // Slots 0 to 7 live in MacroContent_0to7 and slots 8 to 15 in MacroContent_8to15,
                // each as a 128-byte block after an 8-byte header; slot 3 starts at 8 + 3 × 128 =
                // 392, slot 10 at 8 + 2 × 128 = 264 of the second buffer.
                if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber >= 0x00&& DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber <= 0x07)
                {
                    // Records start at byte 2 of the block and are read while the offset is below
                    // 126. A first byte of 0x00 starts a six-byte long record; any other first
                    // byte starts a two-byte short record.
                    for (int i = 2; i < 126;)
                    {
                        HookHandle.MacroOneStep s = new HookHandle.MacroOneStep(0);                      

                        //delaytime & Delete & loop
                        if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128] == 0x00)
                        {
                            // Long record: bytes 2 and 3 form a big-endian count of hundreds, byte
                            // 4 adds 0 to 127 with bit 0x80 marking a release, and byte 5 is the
                            // HID code; byte 1 is not read. Example: 00 xx 01 2C 85 04 gives (1 ×
                            // 256 + 44) × 100 + 5 = 30005, a release of HID 4.
                            s._delaytime = ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 2 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128] * 256) +
                                                DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 3 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128]) * 100;
                           
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 4 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128] >= 0x80)
                            {
                                s._delaytime += (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 4 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128] - 0x80);
                                // A total delay of exactly 1 is shown as 0; every other total is
                                // kept as computed.
                                if (s._delaytime == 1)
                                    s._delaytime = 0;
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                            }
                            else
                            {
                                s._delaytime += DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 4 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128];
                                if (s._delaytime == 1)
                                    s._delaytime = 0;
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            }

                            s.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 5 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128];
                            // The key name shown is looked up from the same HID byte that is
                            // stored on the step.
                            HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 5 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128]);
                            
                            // A long record advances six bytes and a short one two; a long record
                            // followed by two short ones sits at offsets 2, 8 and 10.
                            i += 6;
                        }
                        else
                        {
                            // Short record: the first byte holds the delay in its low 7 bits and
                            // bit 0x80 for a release, the second is the HID code. Example: 8A 04
                            // is a release of HID 4 with delay 10; 01 04 is a press with delay 1,
                            // shown as 0.
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128] >= 0x80)
                            {
                                s._delaytime += (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128] - 0x80);
                                if (s._delaytime == 1)
                                    s._delaytime = 0;
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                            }
                            else
                            {
                                s._delaytime += DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128];
                                if (s._delaytime == 1)
                                    s._delaytime = 0;
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            }

                            s.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 1 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128];
                            HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 1 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128]);

                            i = i + 2;
                        }

                        // Records with HID code 0 are skipped and not numbered, so the kept steps
                        // get consecutive indexes starting at 0.
                        if(s.KeyboardHIDCode>0)
                        {
                            s.instruction = HookHandle.Keyboard_KeyString;
                            s.index = int_Count;
                            HookHandle.Keyboard_MacroAllStepList.Add(s);

                            // The four strings per step are appended in the fixed order index,
                            // text, delay, HID code; the move and delete handlers address step n
                            // as strings 4n to 4n + 3.
                            HookHandle.Keyboard_myStringLists.Add(s.index.ToString());
                            HookHandle.Keyboard_myStringLists.Add(s.instruction);
                            HookHandle.Keyboard_myStringLists.Add(s._delaytime.ToString());
                            HookHandle.Keyboard_myStringLists.Add(s.KeyboardHIDCode.ToString());                           
                            int_Count++;
                        }
                        // Decoding stops when the two bytes at the already advanced offset are
                        // both zero, or when the offset reaches 126.
                        if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128] == 0x00 && DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_0to7[8 + i + 1 + DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber * 128] == 0x00)
                        {
                            break;
                        }
                    }
                }
                else if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber >= 0x08 && DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber <= 0x0F)
                {
                    // Same record layout and rules as for slots 0 to 7, with the block offset
                    // taken from MacroNumber − 8 in the second buffer; slot 8 starts right after
                    // the 8-byte header.
                    for (int i = 2; i < 126;)
                    {
                        HookHandle.MacroOneStep s = new HookHandle.MacroOneStep(0);

                        //delaytime & Delete & loop
                        if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128] == 0x00)
                        {
                            s._delaytime = ((DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 2 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128] * 256) +
                                                DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 3 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128]) * 100;
                            
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 4 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128] >= 0x80)
                            {
                                s._delaytime += (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 4 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128] - 0x80);
                                if (s._delaytime == 1)
                                    s._delaytime = 0;
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                            }
                            else
                            {
                                s._delaytime += DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 4 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128];
                                if (s._delaytime == 1)
                                    s._delaytime = 0;
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            }

                            s.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 5 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128];
                            HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 5 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128]);

                            i += 6;
                        }
                        else
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128] >= 0x80)
                            {
                                s._delaytime += (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128] - 0x80);
                                if (s._delaytime == 1)
                                    s._delaytime = 0;
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                            }
                            else
                            {
                                s._delaytime += DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128];
                                if (s._delaytime == 1)
                                    s._delaytime = 0;
                                HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            }

                            s.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 1 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128];
                            HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 1 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128]);

                            i = i + 2;
                        }

                        if (s.KeyboardHIDCode > 0)
                        {
                            s.instruction = HookHandle.Keyboard_KeyString;
                            s.index = int_Count;
                            HookHandle.Keyboard_MacroAllStepList.Add(s);

                            HookHandle.Keyboard_myStringLists.Add(s.index.ToString());
                            HookHandle.Keyboard_myStringLists.Add(s.instruction);
                            HookHandle.Keyboard_myStringLists.Add(s._delaytime.ToString());
                            HookHandle.Keyboard_myStringLists.Add(s.KeyboardHIDCode.ToString());
                            int_Count++;
                        }

                        if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128] == 0x00 && DataCenter._MainWindow.Device_Keyboard_GK50.MacroContent_8to15[8 + i + 1 + (DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber - 8) * 128] == 0x00)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // An import is decoded only when the current slot has no bound entry at
                // MacroKeyIndexReal. The flag is cleared here, so the imported steps are shown
                // once; if the slot is bound, the flag stays set for a later call.
                if (DataCenter._MainWindow.Device_Keyboard_GK50.bImport)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.bImport = false;
                    // int_Add is fixed at 0, so the range test always passes and only the first
                    // 128-byte block of SaveMacroContent is read, with the same long and short
                    // records as above.
                    int int_Add = 0;
                    int int_Count = 0;
                    if (int_Add >= 0x00 && int_Add <= 0x07)
                    {
                        for (int i = 2; i < 126;)
                        {
                            HookHandle.MacroOneStep s = new HookHandle.MacroOneStep(0);

                            //delaytime & Delete & loop
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + int_Add * 128] == 0x00)
                            {
                                s._delaytime = ((DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 2 + int_Add * 128] * 256) +
                                                    DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 3 + int_Add * 128]) * 100;

                                if (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 4 + int_Add * 128] >= 0x80)
                                {
                                    s._delaytime += (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 4 + int_Add * 128] - 0x80);
                                    if (s._delaytime == 1)
                                        s._delaytime = 0;
                                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                                }
                                else
                                {
                                    s._delaytime += DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 4 + int_Add * 128];
                                    if (s._delaytime == 1)
                                        s._delaytime = 0;
                                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                                }

                                s.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 5 + int_Add * 128];
                                HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 5 + int_Add * 128]);

                                i += 6;
                            }
                            else
                            {
                                if (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + int_Add * 128] >= 0x80)
                                {
                                    s._delaytime += (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + int_Add * 128] - 0x80);
                                    if (s._delaytime == 1)
                                        s._delaytime = 0;
                                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                                }
                                else
                                {
                                    s._delaytime += DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + int_Add * 128];
                                    if (s._delaytime == 1)
                                        s._delaytime = 0;
                                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                                }

                                s.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 1 + int_Add * 128];
                                HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 1 + int_Add * 128]);

                                i = i + 2;
                            }

                            if (s.KeyboardHIDCode > 0)
                            {
                                s.instruction = HookHandle.Keyboard_KeyString;
                                s.index = int_Count;
                                HookHandle.Keyboard_MacroAllStepList.Add(s);

                                HookHandle.Keyboard_myStringLists.Add(s.index.ToString());
                                HookHandle.Keyboard_myStringLists.Add(s.instruction);
                                HookHandle.Keyboard_myStringLists.Add(s._delaytime.ToString());
                                HookHandle.Keyboard_myStringLists.Add(s.KeyboardHIDCode.ToString());
                                int_Count++;
                            }
                            if (DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + int_Add * 128] == 0x00 && DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[8 + i + 1 + int_Add * 128] == 0x00)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills GK50_RadioButtonList_US with the 102 key shapes in a fixed order. Position i in
        /// this list is paired with row i of GK50_US, whose second column is that key's matrix
        /// index, so inserting or reordering a line here shifts every later key. The list is
        /// cleared first, so building the control again does not append duplicates.
        /// </summary>
        void RadioButtonList()
        {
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
        /// Switching slots is blocked while edits are unsaved: the prompt is shown and the combo is
        /// set back to MacroNumber, with bReturn raised so the nested call this causes returns at
        /// once. Otherwise the selection state is reset and ChangeMacro loads the new slot.
        /// </summary>
        private void ComboBox_Macro_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bReturn)
                return;
            if(!HookHandle.Keyboard_bSaved)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                bReturn = true;
                ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber;
                bReturn = false;
            }
            else
            {
                // -1 and any index past 15 are ignored, so only the sixteen slot entries switch
                // the slot.
                if (ComboBox_Macro.SelectedIndex >= 0 && ComboBox_Macro.SelectedIndex < 16)
                {              
                    // 255 clears the highlighted key, and bFirst lets ReadMacroKeyIndex take the
                    // first bound key it finds as MacroKeyIndex for the new slot.
                    selectedKeyIndex = 255;
                    bFirst = true;

                    // Overlay on and recording off by default; ReadMacroKeyIndex turns both back
                    // as soon as it finds a bound key, so an unbound slot stays locked until a key
                    // shape is clicked.
                    SetBorder(true);
                    CheckBox_MacroRecord.IsEnabled = false;
                    HookHandle.Keyboard_MacroAllStepList.Clear();
                    HookHandle.Keyboard_myStringLists.Clear();
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber = ComboBox_Macro.SelectedIndex;
                    ChangeMacro();
                }
            }
        }
        /// <summary>
        /// The order is required: ReadMacroKeyIndex sets MacroKeyIndexReal, ReadMacroKey highlights
        /// the key with that index, and EditMacro only decodes the slot's bytes when the bound
        /// entry is at MacroKeyIndexReal.
        /// </summary>
        private void ChangeMacro()
        {
            ReadMacroKeyIndex();
            ReadMacroKey();
            EditMacro();
        }
        /// <summary>
        /// Finds the key bound to the current slot with the same matrix test as EditMacro.
        /// MacroKeyIndexReal starts at 0 and takes every match, so it ends as the last one;
        /// MacroKeyIndex takes only the first match while bFirst is set. Example: matches at i = 40
        /// and i = 80 give MacroKeyIndex 10 (with bFirst) and MacroKeyIndexReal 20. The result, 0
        /// when nothing matched, goes into MacroKeyIndexReal_Array for this slot.
        /// </summary>
        private void ReadMacroKeyIndex()
        {
            int int_MacroKeyIndex = 0;
            DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = Convert.ToByte(int_MacroKeyIndex);
            for (int i = 0; i < 1024; i += 4)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + i] == 0x10 && DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + i + 3] == DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber)
                {
                    // Each match lifts the overlay and enables recording; with no match both stay
                    // as the caller left them.
                    SetBorder(false);
                    CheckBox_MacroRecord.IsEnabled = true;
                    // i runs to 1020, so i / 4 is at most 255 and always fits the byte conversion.
                    int_MacroKeyIndex = i / 4;                   

                    if(bFirst)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex = Convert.ToByte(int_MacroKeyIndex);
                        bFirst = false;
                    }
                    
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = Convert.ToByte(int_MacroKeyIndex);
                }
            }
            DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber] = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal;
        }
        /// <summary>
        /// Repeats the last-match search for all sixteen slots to fill MacroKeyIndexReal_Array,
        /// which PreviewMouseLeftButtonUp uses to refuse a key already recorded for another slot. A
        /// slot with no bound key gets 0.
        /// </summary>
        private void ReadAllMacroKeyIndex()
        {
            for (int i0 = 0; i0 < 16; i0++)
            {
                int int_MacroKeyIndex = 0;
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = Convert.ToByte(int_MacroKeyIndex);
                for (int i = 0; i < 1024; i += 4)
                {
                    if (DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + i] == 0x10 && DataCenter._MainWindow.Device_Keyboard_GK50.KeyMatrix[8 + i + 3] == i0)
                    {
                        int_MacroKeyIndex = i / 4;
                        DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = Convert.ToByte(int_MacroKeyIndex);
                    }
                }
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal_Array[i0] = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal;
            }
        }
        /// <summary>
        /// Clears the fill and outline of all 102 shapes, then highlights each shape whose GK50_US
        /// value equals MacroKeyIndexReal and stores its position in selectedKeyIndex. When nothing
        /// was bound, MacroKeyIndexReal is 0, so a row whose table value is 0 is the one
        /// highlighted.
        /// </summary>
        private void ReadMacroKey()
        {
            for (int i = 0; i < 102; i++)
            {
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));

                if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50.GK50_US[i, 1])
                {
                    selectedKeyIndex = i;
                    // The colours depend on UI_Platform: values 2 and 1 each have their own fill
                    // and outline, and any other value uses a third set whose fill alpha is 0, so
                    // only the outline shows.
                    if (DataCenter.PlatformInfo.UI_Platform == 0x02)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x30, 0x86, 0xc0));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x47, 0x98, 0xcf));
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 0x01)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xff, 0x00, 0x00));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0x00, 0x00));
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x7e, 0x57, 0xc5));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x7e, 0x57, 0xc5));
                    }
                }
            }
        }
        /// <summary>
        /// Reads the chosen file whole, decrypts it as UTF-8 text with CryptorEngine and splits it
        /// on commas. Field 0 must equal the current keyboard type, otherwise a data-error message
        /// is shown and nothing changes. Any exception inside the try, whether from decrypting, a
        /// missing field or a value that is not a byte, shows the same message; opening the file
        /// happens outside the try.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                using (FileStream fsRead = File.OpenRead(openFileDialog.FileName))
                {
                    byte[] buffer = new byte[fsRead.Length];                 
                    int rr = fsRead.Read(buffer, 0, buffer.Length);
                    try
                    {
                    string pp = CryptorEngine.Decrypt(Encoding.UTF8.GetString(buffer, 0, buffer.Length), true);
                    string[] value = pp.Split(',');

                    if (value[0] != Convert.ToString(DataCenter._MainWindow.KeyboardType))
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HookHandle.Keyboard_MacroAllStepList.Clear();
                        HookHandle.Keyboard_myStringLists.Clear();

                        // Fields 1 to 0x408, that is 1032 values, fill SaveKeyMatrix from index 0;
                        // field 1 goes to index 0.
                        for (int i = 0x01; i < 0x0408 + 1; i++)
                            DataCenter._MainWindow.Device_Keyboard_GK50.SaveKeyMatrix[i - 0x01] = Convert.ToByte(value[i]);

                        // Fields 0x409 to 0x890, 1160 values, fill SaveMacroContent at index i −
                        // 0x409, so field 1033 lands at 0. This is the same layout
                        // Button_Export_Click writes.
                        for (int i = 0x0408 + 1; i < 0x0890 + 1; i++)
                            DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[i - 0x01 - 0x0008 - 0x0400] = Convert.ToByte(value[i]);

                        // bImport makes EditMacro show the imported first block, but only when the
                        // current slot's bound entry is not at MacroKeyIndexReal.
                        DataCenter._MainWindow.Device_Keyboard_GK50.bImport = true;
                        EditMacro();
                    }
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the keyboard type, then 1032 SaveKeyMatrix bytes and 1160 SaveMacroContent bytes,
        /// each as a decimal number followed by a comma, encrypts the text with CryptorEngine and
        /// saves it. The trailing comma leaves an empty last field that import never reads.
        /// GK50_MacroData runs after the type prefix is set and before the arrays are read, and the
        /// data string is rebuilt even when the dialog is cancelled.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string tx = "";

            SaveFileDialog sfd = new SaveFileDialog();
            // The suggested file name is the current slot's display name from the combo.
            sfd.FileName = ComboBox_Macro.Text;
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData = Convert.ToString(DataCenter._MainWindow.KeyboardType) + ",";
            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_MacroData();
            
            for (int i = 0x00; i < 0x0408; i++)
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData += DataCenter._MainWindow.Device_Keyboard_GK50.SaveKeyMatrix[i] + ",";

            for (int i = 0x00; i < 0x0488; i++)
                DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData += DataCenter._MainWindow.Device_Keyboard_GK50.SaveMacroContent[i] + ",";

            tx = DataCenter._MainWindow.Device_Keyboard_GK50.GK50MacroData;

            sfd.DefaultExt = ".txt";
            sfd.Filter = "Text documents (.txt)|*.txt";

            if (sfd.ShowDialog() == true)
            {
                // An existing target has its attributes reset to Normal before it is deleted, so a
                // read-only file can still be replaced.
                if (File.Exists(sfd.FileName))
                {
                    File.SetAttributes(sfd.FileName, FileAttributes.Normal);
                    File.Delete(sfd.FileName);
                }
                File.WriteAllText(sfd.FileName, CryptorEngine.Encrypt(tx, true));
            }      
           
        }

        /// <summary>
        /// Clicking into the delay box switches to assigned-delay mode, since the hook callback
        /// reads this box only while that radio is checked.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }
        /// <summary>
        /// Only digits, Backspace, Delete and the left/right arrows reach the box. While Shift is
        /// held every key is blocked, so shifted symbols cannot be typed. Paste is blocked
        /// separately.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Shift state lives in HookHandle.Keyboard_bApplyShift and is cleared only by this
            // box's key-up handler, so a Shift released while the box lacks focus keeps blocking
            // input until the next Shift key-up here.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                HookHandle.Keyboard_bApplyShift = true;
            if (!HookHandle.Keyboard_bApplyShift)
            {
                // ImeProcessedKey covers numpad digits that arrive through an input method editor,
                // where e.Key alone would be ImeProcessed.
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right)
                { }
                else
                    e.Handled = true;
            }
            else
                e.Handled = true;
        }
        private void TextBox_AssignDelayTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                HookHandle.Keyboard_bApplyShift = false;
        }
        /// <summary>
        /// Caps the delay at 65535 ms. An empty box is allowed and is handled when recording;
        /// other text that is not a number is reset to "0".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextBox_AssignDelayTime.Text != "")
            {
                // A string of only digits that int cannot parse is too large, so it becomes 65535;
                // anything else that fails becomes "0". Example: "99999999999" becomes 65535, and
                // "70000" parses and is capped to 65535. Setting Text raises this handler again,
                // which then parses and stops.
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = Array.TrueForAll(TextBox_AssignDelayTime.Text.ToCharArray(), char.IsDigit) ? "65535" : "0";
                else if (delayValue > 65535)
                    TextBox_AssignDelayTime.Text = "65535";
            }
        }

        /// <summary>
        /// Low-level keyboard hook callback, installed while recording. Each key event becomes a
        /// step in both stores, skipping auto-repeat: a press is kept only when its virtual-key
        /// code differs from the last kept press, and a release only when it differs from the last
        /// kept release. Keyboard_PressCount tracks held keys, and recording stops after 20 kept
        /// steps. The callback returns 0 in every case.
        /// </summary>
        public Int32 KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            // lParam points to the native hook structure, which is copied into a managed struct
            // before any field is read.
            HookHandle.KeyboardHookStruct MyKeyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            HookHandle.Keyboard_ShowString = false;
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Keyboard_KeyPress = MyKeyboardHookStruct.vkCode;

                // A fixed set of virtual-key codes is left out; for those the press state below
                // does not change and no step is kept.
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 193 && HookHandle.Keyboard_KeyPress != 235 &&
                    HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 &&
                    HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Keyboard_IsDown = true;
                    // Holding a key sends repeated presses with the same code, and only the first
                    // differs from the remembered press, so one press step is kept.
                    if (HookHandle.Keyboard_tempKeyPress != HookHandle.Keyboard_KeyPress)
                    {
                        HookHandle.Keyboard_ShowString = true;
                        HookHandle.Keyboard_PressCount++;
                    }
                    else
                        HookHandle.Keyboard_ShowString = false;
                    HookHandle.Keyboard_ButtonDown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Keyboard_KeyRelease = MyKeyboardHookStruct.vkCode;

                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 193 && HookHandle.Keyboard_KeyPress != 235 &&
                    HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 &&
                    HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Keyboard_IsDown = false;
                    if (HookHandle.Keyboard_tempKeyRelease != HookHandle.Keyboard_KeyRelease)
                        HookHandle.Keyboard_ShowString = true;
                    else
                        HookHandle.Keyboard_ShowString = false;
                    HookHandle.Keyboard_ButtonDown = false;
                    HookHandle.Keyboard_PressCount--;
                }
            }

            if (HookHandle.Keyboard_ShowString)
            {
                double int_DelayTime = 0.0f;

                endTime = DateTime.Now;

                // The first step of a recording always gets delay 0, whatever the mode.
                if (HookHandle.Keyboard_MacroAllStepList.Count == 0)
                    int_DelayTime = 0;
                else
                {
                    // Record mode: whole milliseconds since the previous kept event, so 1234.7 ms
                    // gives 1234. Assign mode: presses take the box value and releases 0; an empty
                    // box is set to "0" and this step keeps delay 0.
                    if (RadioButton_RecordDelayTime.IsChecked == true)  //Record DelayTime
                        int_DelayTime = Math.Floor((endTime - beginTime).TotalMilliseconds);
                    else if (RadioButton_AssignDelayTime.IsChecked == true)
                    {
                        if (TextBox_AssignDelayTime.Text == "")
                        {
                            TextBox_AssignDelayTime.Text = "0";
                            Border_Caret.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            if (HookHandle.Keyboard_IsDown)
                                int_DelayTime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else
                                int_DelayTime = 0.0f;
                        }
                    }
                }
                // The reference time is reset on every kept event, so each delay is measured from
                // the step before it.
                beginTime = DateTime.Now;

                HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(MyKeyboardHookStruct.vkCode);
                HookHandle.MacroOneStep s = new HookHandle.MacroOneStep(0);
                // The step is added before its fields are set, so IndexOf finds it and index
                // becomes its 1-based position in the view, whereas EditMacro numbers decoded
                // steps from 0.
                HookHandle.Keyboard_MacroAllStepList.Add(s);
                s.instruction = HookHandle.Keyboard_KeyString;
                s._delaytime = Convert.ToInt32(int_DelayTime);
                s.KeyboardHIDCode = Convert.ToByte(DataCenter._MainWindow.Scan2Hid.Transfrom(MyKeyboardHookStruct.vkCode));
                s.index = ListView_MacroSetting.Items.IndexOf(s) + 1;
                ListView_MacroSetting.ScrollIntoView(s);

                HookHandle.Keyboard_myStringLists.Add(s.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(s.instruction);
                HookHandle.Keyboard_myStringLists.Add(s._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(s.KeyboardHIDCode.ToString());

                HookHandle.Temp_Keyboard_ButtonDown = HookHandle.Keyboard_ButtonDown;

                // The kept press or release code is remembered for the repeat check above.
                if (HookHandle.Keyboard_IsDown)
                    HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                else
                    HookHandle.Keyboard_tempKeyRelease = HookHandle.Keyboard_KeyRelease;

                // Once no key is held, the remembered codes are cleared, so press A, release A,
                // press A again records three steps.
                if (HookHandle.Keyboard_PressCount == 0)
                {
                    HookHandle.Keyboard_tempKeyPress = 0;
                    HookHandle.Keyboard_tempKeyRelease = 0;
                    HookHandle.Keyboard_KeyPress = 0;
                    HookHandle.Keyboard_KeyRelease = 0;
                }
                HookHandle.Keyboard_MacroCount++;
                // Keyboard_MacroCount counts steps kept since recording started and is reset in
                // CheckBox_MacroRecord_Checked. At 20, Keyboard_MacroStop is set before the box is
                // unchecked, which lets the Unchecked handler pass its keyboard guard and remove
                // the hook.
                if (HookHandle.Keyboard_MacroCount >= 20)
                {
                    HookHandle.Keyboard_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;

                    DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) + " 20";
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }

            return 0;
        }
        /// <summary>
        /// Swaps the selected step with the one above in the string store, then rebuilds the bound
        /// list from it. Only the text, delay and HID strings move; each record's index string
        /// stays, so numbering remains in order. Example: with row 3 selected, strings 9 to 11 swap
        /// with 13 to 15 and row 2 becomes selected.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int int_Count = ListView_MacroSetting.SelectedIndex;

            if (int_Count >= 1)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep s = new HookHandle.MacroOneStep(0);
                // s only holds the upper record's values while they are overwritten.
                s._delaytime = Int32.Parse(HookHandle.Keyboard_myStringLists[((int_Count - 1) * 4 + 2)]);
                s.KeyboardHIDCode = Byte.Parse(HookHandle.Keyboard_myStringLists[((int_Count - 1) * 4 + 3)]);
                s.instruction = HookHandle.Keyboard_myStringLists[((int_Count - 1) * 4 + 1)];

                HookHandle.Keyboard_myStringLists[((int_Count - 1) * 4 + 2)] = HookHandle.Keyboard_myStringLists[(int_Count * 4 + 2)];
                HookHandle.Keyboard_myStringLists[((int_Count - 1) * 4 + 3)] = HookHandle.Keyboard_myStringLists[(int_Count * 4 + 3)];
                HookHandle.Keyboard_myStringLists[((int_Count - 1) * 4 + 1)] = HookHandle.Keyboard_myStringLists[(int_Count * 4 + 1)];

                HookHandle.Keyboard_myStringLists[(int_Count * 4 + 2)] = s._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[(int_Count * 4 + 3)] = s.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[(int_Count * 4 + 1)] = s.instruction;

                // The bound list is rebuilt from scratch because the string store is the edited
                // copy; each rebuilt item is added before its fields are set and scrolled into
                // view.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep all_s = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(all_s);
                    all_s._delaytime = Int32.Parse(HookHandle.Keyboard_myStringLists[(i + 2)]);
                    all_s.index = Int32.Parse(HookHandle.Keyboard_myStringLists[i]);
                    all_s.instruction = HookHandle.Keyboard_myStringLists[(i + 1)];
                    all_s.KeyboardHIDCode = Byte.Parse(HookHandle.Keyboard_myStringLists[(i + 3)]);

                    ListView_MacroSetting.ScrollIntoView(all_s);
                }

                // ContainerFromIndex returns null when the row's container has not been generated,
                // so focus moves only when it exists.
                ListView_MacroSetting.SelectedIndex = int_Count - 1;
                System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as System.Windows.Controls.ListViewItem;
                if (lvi != null) lvi.Focus();
            }
            else if (int_Count == 0)
            {
                System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as System.Windows.Controls.ListViewItem;
                lvi.Focus();
            }
        }
        /// <summary>
        /// Mirror of Button_UpLine_Click that swaps the selected step with the one below, then
        /// selects the moved row.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int int_Count = ListView_MacroSetting.SelectedIndex;

            // Rows from 0 up to one before the last can move down; with 5 records (20 strings) the
            // limit is 20 / 4 − 1 = 4, so rows 0 to 3 move.
            if (int_Count < (HookHandle.Keyboard_myStringLists.Count / 4 - 1) && int_Count >= 0)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep s = new HookHandle.MacroOneStep(0);
                s._delaytime = Int32.Parse(HookHandle.Keyboard_myStringLists[((int_Count + 1) * 4 + 2)]);
                s.KeyboardHIDCode = Byte.Parse(HookHandle.Keyboard_myStringLists[((int_Count + 1) * 4 + 3)]);
                s.instruction = HookHandle.Keyboard_myStringLists[((int_Count + 1) * 4 + 1)];

                HookHandle.Keyboard_myStringLists[((int_Count + 1) * 4 + 2)] = HookHandle.Keyboard_myStringLists[(int_Count * 4 + 2)];
                HookHandle.Keyboard_myStringLists[((int_Count + 1) * 4 + 3)] = HookHandle.Keyboard_myStringLists[(int_Count * 4 + 3)];
                HookHandle.Keyboard_myStringLists[((int_Count + 1) * 4 + 1)] = HookHandle.Keyboard_myStringLists[(int_Count * 4 + 1)];

                HookHandle.Keyboard_myStringLists[(int_Count * 4 + 2)] = s._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[(int_Count * 4 + 3)] = s.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[(int_Count * 4 + 1)] = s.instruction;

                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep all_s = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(all_s);
                    all_s._delaytime = Int32.Parse(HookHandle.Keyboard_myStringLists[(i + 2)]);
                    all_s.index = Int32.Parse(HookHandle.Keyboard_myStringLists[i]);
                    all_s.instruction = HookHandle.Keyboard_myStringLists[(i + 1)];
                    all_s.KeyboardHIDCode = Byte.Parse(HookHandle.Keyboard_myStringLists[(i + 3)]);

                    ListView_MacroSetting.ScrollIntoView(all_s);
                }

                ListView_MacroSetting.SelectedIndex = int_Count + 1;
                System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as System.Windows.Controls.ListViewItem;
                if (lvi != null) lvi.Focus();
            }
            else if (int_Count >= 0 && int_Count == (HookHandle.Keyboard_MacroAllStepList.Count - 1))
            {
                System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as System.Windows.Controls.ListViewItem;
                lvi.Focus();
            }
        }
        /// <summary>
        /// Removes the selected step by compacting the string store: each destination record copies
        /// source record j0, which jumps over the deleted one, and index strings are renumbered
        /// from 0. The last four strings are then removed and the bound list rebuilt. Example:
        /// records A, B, C with B selected give A and C, numbered 0 and 1.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int int_Count = ListView_MacroSetting.SelectedIndex;

            if (int_Count >= 0)
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.Keyboard_MacroAllStepList.Clear();

                int int_All = HookHandle.Keyboard_myStringLists.Count;
                int j0 = 0;
                int int_Numberofpages = 0;

                // All but the last record are refilled; when i reaches the deleted position, j0
                // skips ahead one record before copying.
                for (int i = 0; i < (HookHandle.Keyboard_myStringLists.Count - 4); i += 4)
                {
                    if (i == ((int_Count) * 4))
                        j0 += 4;

                    HookHandle.Keyboard_myStringLists[i] = int_Numberofpages.ToString();
                    HookHandle.Keyboard_myStringLists[(i + 1)] = HookHandle.Keyboard_myStringLists[(j0 + 1)];
                    HookHandle.Keyboard_myStringLists[(i + 2)] = HookHandle.Keyboard_myStringLists[(j0 + 2)];
                    HookHandle.Keyboard_myStringLists[(i + 3)] = HookHandle.Keyboard_myStringLists[(j0 + 3)];

                    j0 += 4;
                    int_Numberofpages++;
                }

                // Removing from the highest index down keeps the lower indexes valid; with a
                // single record the loop does nothing and these calls empty the store.
                HookHandle.Keyboard_myStringLists.RemoveAt(int_All - 1);
                HookHandle.Keyboard_myStringLists.RemoveAt(int_All - 2);
                HookHandle.Keyboard_myStringLists.RemoveAt(int_All - 3);
                HookHandle.Keyboard_myStringLists.RemoveAt(int_All - 4);

                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep s = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(s);

                    s._delaytime = Int32.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    s.index = Int32.Parse(HookHandle.Keyboard_myStringLists[i]);
                    s.instruction = HookHandle.Keyboard_myStringLists[(i + 1)];
                    s.KeyboardHIDCode = Byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);

                    ListView_MacroSetting.ScrollIntoView(s);
                }
                // The same position is reselected, which now holds the step that followed the
                // deleted one.
                ListView_MacroSetting.SelectedIndex = int_Count;

                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as System.Windows.Controls.ListViewItem;
                    if (lvi != null) lvi.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // If the selection ends up as -1, the last remaining row is selected;
                    // UpdateLayout generates its container so it can take focus, and an empty list
                    // leaves nothing selected.
                    ListView_MacroSetting.SelectedIndex = HookHandle.Keyboard_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        System.Windows.Controls.ListViewItem lvi = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Keyboard_MacroAllStepList.Count - 1) as System.Windows.Controls.ListViewItem;
                        if (lvi != null) lvi.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// With steps present the slot is written to the device; with none it is deleted. Either
        /// way the overlay goes up first, disabling save and clear, and a worker thread runs the
        /// step.
        /// </summary>
        private void Button_MacroSave_Click(object sender, RoutedEventArgs e)
        {
            if (HookHandle.Keyboard_myStringLists.Count > 0)
            {
                SetBorder(true);
                // The worker only waits; the device call itself is marshalled back to the UI
                // thread inside MacroIllumination.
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
        /// Waits 100 ms on the worker, then runs the save on the UI thread through
        /// Dispatcher.Invoke, so device calls and UI updates happen there, and the UI thread stays
        /// free to render the overlay during the wait.
        /// </summary>
        private void MacroIllumination()
        {            
            Thread.Sleep(100);

            this.Dispatcher.Invoke(
            () =>
                {
                    HookHandle.Keyboard_bSaved = true;
                    // MacroKeyIndexReal takes the chosen MacroKeyIndex before SetMacro, and the
                    // slot's entry in MacroKeyIndexReal_Array is updated after, so later conflict
                    // checks see the new key.
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex;
                    DataCenter._MainWindow.Device_Keyboard_GK50.SetMacro();
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber] = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal;

                    SetBorder(false);
                }
            );
        }
        /// <summary>
        /// Deletes the current slot on the device and empties both stores; the key highlight and
        /// the record checkbox keep their state.
        /// </summary>
        private void MacroIllumination_Delete()
        {
            Thread.Sleep(100);

            this.Dispatcher.Invoke(
            () =>
                {
                    HookHandle.Keyboard_bSaved = true;
                    DataCenter._MainWindow.Device_Keyboard_GK50.DeleteMacro(DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber);
                    HookHandle.Keyboard_MacroAllStepList.Clear();
                    HookHandle.Keyboard_myStringLists.Clear();

                    SetBorder(false);
                }
            );
        }
        /// <summary>
        /// Deletes the slot on the device and clears every key highlight, since selectedKeyIndex is reset to
        /// 255.
        /// </summary>
        private void Button_MacroClear_Click(object sender, RoutedEventArgs e)
        {
            SetBorder(true);
            Thread_Reset = new Thread(ClearIllumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
        /// <summary>
        /// Same wait-then-dispatch pattern as MacroIllumination. The overlay from the click is not
        /// lifted here, so save and clear stay disabled and recording off until a key shape is
        /// clicked or another slot with a bound key is chosen.
        /// </summary>
        private void ClearIllumination()
        {
            Thread.Sleep(100);

            this.Dispatcher.Invoke(
            () =>
            {   
                HookHandle.Keyboard_bSaved = true;
                DataCenter._MainWindow.Device_Keyboard_GK50.DeleteMacro(DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber);
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                // Because selectedKeyIndex is 255 here, the loop below clears all 102 shapes.
                selectedKeyIndex = 255;

                for (int i = 0; i < 102; i++)
                {
                    if (selectedKeyIndex != i)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                    }
                }

                CheckBox_MacroRecord.IsEnabled = false;
            }
            );
        }
        /// <summary>
        /// Blocks paste, copy and cut on the text boxes, so together with the key filter only typed
        /// input reaches them.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Starts recording only when the checkbox was changed by pointer input; a change from the
        /// keyboard leaves the box checked with no hook installed. Recording resets the step
        /// counter and stop flag, marks the slot unsaved, empties both stores, installs the hook
        /// and disables the delay options, save, clear, import and export.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice)
            {

            }
            else
            {
                HookHandle.Keyboard_MacroStop = false;
                HookHandle.Keyboard_MacroCount = 0;
                HookHandle.Keyboard_bSaved = false;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                // Moves keyboard focus onward from the delay box, so that box does not hold focus
                // while keys are recorded.
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();

                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is kept in a static field because native code holds a pointer
                    // to it; a delegate referenced only by this call could be collected while the
                    // hook is still installed.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    // WH_KEYBOARD_LL with thread id 0 hooks keyboard input for the whole desktop;
                    // the module handle comes from the process's main module.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }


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
        /// <summary>
        /// While recording, a keyboard-driven uncheck is undone, so a key such as Space cannot end
        /// recording through the box; the re-check lands in the keyboard branch of the Checked
        /// handler and installs no second hook. Pointer unchecks and the 20-step stop remove the
        /// hook and re-enable the controls.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice && !HookHandle.Keyboard_MacroStop)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                Canvas_Commands_MainItem.IsEnabled = true;
                HookHandle.Keyboard_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // The hook is removed with the handle saved when recording started, and the handle
                // is zeroed afterwards.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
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
        /// Highlights each shape under the pointer with the platform colours; the default theme
        /// here uses a partly opaque fill, unlike the outline-only highlight in ReadMacroKey.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < 102; i++)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].IsMouseOver)
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 0x02)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x30, 0x86, 0xc0));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x47, 0x98, 0xcf));
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 0x01)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xff, 0x00, 0x00));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0x00, 0x00));
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7e, 0x57, 0xc5));
                        DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x7e, 0x57, 0xc5));
                    }
                }
            }
        }
        /// <summary>
        /// Clears all keys except the selected one (selectedKeyIndex).
        /// </summary>
        private void MouseLeave(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < 102; i++)
            {
                // Only the shape at selectedKeyIndex keeps its highlight; with 255 none does.
                if (selectedKeyIndex != i)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                    DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                }
            }
        }
        /// <summary>
        /// Picks a new key for the current slot from the shape under the pointer. If its matrix
        /// value is recorded for another slot in MacroKeyIndexReal_Array, a message is shown and
        /// the key stays as it was. Otherwise it becomes MacroKeyIndex and MacroKeyIndexReal, the
        /// highlight moves to it, recording is enabled and unchecked, and EditMacro decodes the
        /// slot again for that key.
        /// </summary>
        private void PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // If no shape is under the pointer, MacroKeyIndexPreTest keeps its previous value and
            // that key is tested again.
            for (int i = 0; i < 102; i++)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].IsMouseOver)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_GK50.GK50_US[i, 1];
                }
            }

            bool bIsNew = false;
            for (int i = 0; i < 16; i++)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPreTest == DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal_Array[i] && !(i == DataCenter._MainWindow.Device_Keyboard_GK50.MacroNumber))
                {
                    // On a conflict MacroKeyIndexPre is set back to the current MacroKeyIndex and
                    // the highlight is left alone.
                    DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex;
                    bIsNew = true;
                }
            }

            if(bIsNew)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckMacro") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
            }
            else
            {
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPreTest;

                // All shapes are cleared and only the one under the pointer is redrawn and stored
                // in selectedKeyIndex, which MouseLeave then keeps highlighted.
                for (int i = 0; i < 102; i++)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                    DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                    if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].IsMouseOver)
                    {

                        selectedKeyIndex = i;
                        if (DataCenter.PlatformInfo.UI_Platform == 0x02)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x30, 0x86, 0xc0));
                            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x47, 0x98, 0xcf));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 0x01)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xff, 0x00, 0x00));
                            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0x00, 0x00));
                        }
                        else
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7e, 0x57, 0xc5));
                            DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x7e, 0x57, 0xc5));
                        }
                    }
                }
                SetBorder(false);
                CheckBox_MacroRecord.IsEnabled = true;
                // Unchecking here stops any recording in progress, since the Unchecked handler
                // sees pointer input and removes the hook.
                CheckBox_MacroRecord.IsChecked = false;

                for (int i = 0; i < 102; i++)
                {
                    if (DataCenter._MainWindow.Device_Keyboard_GK50.GK50_RadioButtonList_US[i].IsMouseOver)
                    {
                        // MacroKeyIndexReal takes the same shape's matrix value, so EditMacro and
                        // a later save use the new key.
                        DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK50.GK50_US[i, 1];
                    }
                }

                // EditMacro shows the stored macro only when this key is the slot's bound entry;
                // for a new key the list stays empty or shows a pending import.
                EditMacro();
                DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK50.MacroKeyIndex;
            }
        }

        /// <summary>
        /// Blocks the UI thread for 200 ms on every selection change in the step list.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }

        #region ListView scroll

        /// <summary>
        /// Scrolls sss by the wheel delta: a delta of 120 lowers the vertical offset by 120, moving
        /// toward the top.
        /// </summary>
        private void MyMouseWheelH(Object sender, RoutedEventArgs e)
        {
            MouseWheelEventArgs eargs = (MouseWheelEventArgs)e;
            double moveV = eargs.Delta;
            double offV = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(offV - moveV);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered with handledEventsToo set, so the scroll also runs for wheel events the
            // list view has already handled.
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        /// <summary>
        /// Once row 7 or a later one is selected, the offset is set to (index − 7) × 72; index 10
        /// gives 216, and rows 0 to 6 leave the offset alone.
        /// </summary>
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ListView_MacroSetting.SelectedIndex >= 7)
            {
                sss.ScrollToVerticalOffset((ListView_MacroSetting.SelectedIndex - 7) * 72);
            }
        }

        #endregion ListView scroll    

        /// <summary>
        /// Creates the folder for the current keyboard type under GearPath when it is missing,
        /// before the names file is rewritten.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString()))
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString());
        }
        /// <summary>
        /// Enters rename mode: the button switches to its save style, the rename box is shown, and
        /// a disabling border plus disabled commands and record checkbox keep other edits out until
        /// rename ends. Focusing the box runs TextBox_Rename_GotFocus, which loads and selects the
        /// current name.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;
            // The left margin is negative and grows with DeviceType's current width, so the box's
            // position follows that label's size.
            TextBox_RenameMacro.Margin = new Thickness(-DeviceType.ActualWidth - 430, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Canvas_Commands_MainItem.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }
        /// <summary>
        /// Leaves rename mode and saves the name. The name replaces the slot's entry in
        /// List_MacroName, all names are joined with commas and the names file is recreated with
        /// that one line, the format the constructor reads.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;
            Border_Disable.Visibility = Visibility.Collapsed;
            Canvas_Commands_MainItem.IsEnabled = true;
            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;

            // An empty name becomes "Macro_" plus the 1-based slot number; combo index 2 gives
            // "Macro_3".
            if (TextBox_RenameMacro.Text == "")
                TextBox_RenameMacro.Text = "Macro_" + (ComboBox_Macro.SelectedIndex + 1).ToString();

            DirectoryDetect();

            int int_Select = ComboBox_Macro.SelectedIndex;
            string tx = "";
            // int_Select comes from the combo, 0 to 15, so it is also the slot's index in
            // List_MacroName.
            List_MacroName[int_Select] = TextBox_RenameMacro.Text;
            for (int i = 0; i < List_MacroName.Length; i++)
            {
                if (i == 0)
                    tx = List_MacroName[i];
                else
                    tx = tx + "," + List_MacroName[i];
            }

            // FileMode.Create truncates an existing file, so it holds only the new line
            // afterwards.
            using (FileStream myFileStream = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro", FileMode.Create))
            {
                using (StreamWriter myStreamWriter = new StreamWriter(myFileStream))
                {
                    myStreamWriter.WriteLine(tx);
                }
            }

            // bRename is raised on the device object only while the combo item is replaced and the
            // same index selected again.
            DataCenter._MainWindow.Device_Keyboard_GK50.bRename = true;
            ComboBox_Macro.Items[int_Select] = TextBox_RenameMacro.Text;            
            ComboBox_Macro.SelectedIndex = int_Select;
            DataCenter._MainWindow.Device_Keyboard_GK50.bRename = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // SelectedValue is the displayed name, so the box starts with the current name fully
            // selected, ready to be typed over.
            TextBox_RenameMacro.Text = ComboBox_Macro.SelectedValue.ToString();
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }
        /// <summary>
        /// Space and keys consumed by an input method are blocked in names. Return or Tab commits
        /// the name: the rename button is unchecked and the name is saved the same way as in
        /// Button_RenameMacro_Unchecked.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Canvas_Commands_MainItem.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Button_RenameMacro.IsChecked = false;

                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_RenameMacro.Visibility = Visibility.Collapsed;

                if (TextBox_RenameMacro.Text == "")
                    TextBox_RenameMacro.Text = "Macro_" + (ComboBox_Macro.SelectedIndex + 1).ToString();

                DirectoryDetect();

                int int_Select = ComboBox_Macro.SelectedIndex;
                string tx = "";
                List_MacroName[int_Select] = TextBox_RenameMacro.Text;
                for (int i = 0; i < List_MacroName.Length; i++)
                {
                    if (i == 0)
                        tx = List_MacroName[i];
                    else
                        tx = tx + "," + List_MacroName[i];
                }

                using (FileStream myFileStream = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro", FileMode.Create))
                {
                    using (StreamWriter myStreamWriter = new StreamWriter(myFileStream))
                    {
                        myStreamWriter.WriteLine(tx);
                    }
                }

                DataCenter._MainWindow.Device_Keyboard_GK50.bRename = true;
                ComboBox_Macro.Items[int_Select] = TextBox_RenameMacro.Text;
                ComboBox_Macro.SelectedIndex = int_Select;
                DataCenter._MainWindow.Device_Keyboard_GK50.bRename = false;
                Border_Caret.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Losing focus only hides the box and the caret; no name is saved here.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The style of the "ms" label follows the assign-delay radio, switched by this handler and
        /// the next.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;
        }
        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
        }

        /// <summary>
        /// true shows the _Border overlay and disables save and clear; false hides it and enables
        /// both. The slot, key, record and save handlers use these two states to lock editing while
        /// a key is missing or a device write is pending.
        /// </summary>
        private void SetBorder(bool result)
        {
            if (result)
            {
                _Border.Visibility = Visibility.Visible;
                Button_MacroSettingSave.IsEnabled = false;
                Button_MacroSettingClear.IsEnabled = false;
            }
            else
            {
                _Border.Visibility = Visibility.Collapsed;
                Button_MacroSettingSave.IsEnabled = true;
                Button_MacroSettingClear.IsEnabled = true;
            }
        }

        #endregion Function
    }



}
