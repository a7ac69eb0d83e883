/*
 * Lets the user pick which key a keyboard macro is bound to on the GK70/GK80 keyboard control, and
 * manages the macro editor controls around that choice. A left click on the on-screen keyboard
 * turns the hovered button into a key code from the active layout's table. If another macro slot
 * already uses that key, a popup is shown. Otherwise the key is highlighted and its macro steps
 * are either loaded or cleared. The click handler reads and writes state shared through
 * DataCenter._MainWindow.Device_Keyboard_GK7080 (Language, MacroKeyIndex, MacroKeyIndexPre,
 * MacroNumber, MacroKeyIndexReal_Array, bImport) and through the static HookHandle step lists, so
 * the order of those writes matters. The smaller handlers swap the macro and hotkey panels, track
 * Shift release in the delay box, keep the step list scrolled, restyle the delay label, and toggle
 * the overlay border together with the save and clear buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonAPI;
using System.Threading;
using System.Windows.Media.Animation;

using System.Security.Cryptography;
using Newtonsoft.Json;
using Util;
using static EternalCommonAPI.Alien_ASF_Damon;

using System.Diagnostics.Eventing.Reader;
using EternalCommonAPI;

namespace UC_Dynamic
{
    public partial class UC_GK7080 : UserControl
    {
        //keyboard macro
        private void PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Stop binding key for GK70/GK80 keyboard.
            if (DataCenter._MainWindow.Device_Keyboard_GK7080.bImport == true)
            {
                // A pending bImport flag uses up this one click: the flag is cleared and the
                // handler returns at once, so the next click is the first one that assigns a key.
                DataCenter._MainWindow.Device_Keyboard_GK7080.bImport = false;
                return;
            }

            //Get Key Index when press key on the screen.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                // Each layout case scans its own button list and key table, and the button counts
                // differ: 102, 103 and 106 for GK80 US, EU and JP. The loop does not stop at a
                // match, so if more than one button reports IsMouseOver the last one wins. If no
                // button does, MacroKeyIndex keeps whatever value it had before this click.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                        for (int i = 0; i < 102; i++)
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].IsMouseOver == true)
                            {
                                // Button positions and table rows match below the threshold; from
                                // the threshold on, two table rows are skipped. For example,
                                // button 79 reads row 79 but button 85 reads row 87. Column 1 of
                                // that row becomes MacroKeyIndex, so this layout reads table rows
                                // up to 103.
                                if (i < 80)
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[i,1];

                                else
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[i+2, 1];
                            }
                        }
                    break;

                // The EU layout has one more button than US, and its skip starts one position
                // later, at 81; button 90 reads row 92.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                        for (int i = 0; i < 103; i++)
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].IsMouseOver == true)
                            {
                                if (i < 81)
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[i, 1];
                                else
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[i + 2, 1];
                            }
                        }
                    break;

                // JP skips two rows from button 84 on, so its last button, 105, reads row 107.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                        for (int i = 0; i < 106; i++)
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].IsMouseOver == true)
                            {
                                if (i < 84)
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[i, 1];
                                else
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[i + 2, 1];
                            }
                        }
                    break;

                // The GK70 layouts use the same thresholds as their GK80 counterparts but shorter
                // button lists; for example, button 84 of GK70_US reads row 86.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                        for (int i = 0; i < 85; i++)
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].IsMouseOver == true)
                            {
                                if (i < 80)
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[i, 1];
                                else
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[i + 2, 1];
                            }
                        }
                    break;

                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                        for (int i = 0; i < 86; i++)
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].IsMouseOver == true)
                            {
                                if (i < 81)
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[i, 1];
                                else
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[i + 2, 1];
                            }
                        }
                    break;

                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                        for (int i = 0; i < 89; i++)
                        {
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].IsMouseOver == true)
                            {
                                if (i < 84)
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[i,1];
                                else
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[i + 2, 1];
                            }
                        }
                    break;
            }

            
            // bCheckArray records whether the chosen key code is already assigned to a different
            // one of the 12 macro slots in MacroKeyIndexReal_Array.
            bool bCheckArray = false;
            for (int i = 0; i < 12; i++)
            {
                // MacroNumber is used as a 1-based slot number, so slot MacroNumber - 1 is the
                // macro being edited and is excluded; choosing the key that macro already holds is
                // not a conflict. With MacroNumber 3, a match in slot 2 is ignored, but a match in
                // slot 5 sets the flag.
                if (DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex == DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[i] && i != DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1)
                {
                    // On a conflict, MacroKeyIndexPre is reset to the key code stored for the
                    // current slot, so it refers to the key this macro already owns rather than
                    // the rejected one. Note that MacroKeyIndex itself keeps the rejected code.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1];
                    bCheckArray = true;
                }
            }

            // Only the popup is shown on a conflict. Highlighting, selectedKeyIndex, the record
            // checkbox, the border and the HookHandle lists stay as they were.
            if (bCheckArray == true)
            {
                // The message text comes from the StringCheckMacro resource. If that resource is
                // missing, TryFindResource returns null and the text is set to null.
                DataCenter._MainWindow._content.Text = TryFindResource("StringCheckMacro") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
            }
            else
            {
                // With no conflict, the active layout's buttons are repainted in one pass, using
                // the same counts as the lookup above.
                switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
                {
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                        for (int i = 0; i < 102; i++)
                        {
                            // Every button first gets a new fully transparent fill and stroke,
                            // which clears the highlight left by the previous selection before the
                            // hovered button is painted.
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].IsMouseOver == true)
                            {
                                // The index of the highlighted on-screen button is kept in selectedKeyIndex.
                                // This is the button position, not the table row used for
                                // MacroKeyIndex.
                                selectedKeyIndex = i;
                                // The highlight colours depend on
                                // DataCenter.PlatformInfo.UI_Platform: values 2 and 1 each have
                                // their own pair, and any other value uses the last pair. In every
                                // pair the fill has low alpha and the stroke is fully opaque.
                                if (DataCenter.PlatformInfo.UI_Platform == 2)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x30, 0x86, 0xc0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x47, 0x98, 0xcf));
                                }

                                else if(DataCenter.PlatformInfo.UI_Platform == 1)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                                }
                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x7e, 0x57, 0xc5));
                                }
                                    
                            }
                        }
                        break;

                    // Same clear-then-highlight pass as the US case, applied to the 103 EU
                    // buttons; like the lookup, the last hovered button wins.
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                        for (int i = 0; i < 103; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].IsMouseOver == true)
                            {
                                selectedKeyIndex = i;
                                if (DataCenter.PlatformInfo.UI_Platform == 2)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x30, 0x86, 0xc0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x47, 0x98, 0xcf));
                                }

                                else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                                }

                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x7e, 0x57, 0xc5));
                                }
                            }
                        }
                        break;
                    // JP pass over 106 buttons. selectedKeyIndex holds the button position, which
                    // may differ by two from the table row used for MacroKeyIndex.
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                        for (int i = 0; i < 106; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].IsMouseOver == true)
                            {
                                selectedKeyIndex = i;
                                if (DataCenter.PlatformInfo.UI_Platform == 2)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x30, 0x86, 0xc0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x47, 0x98, 0xcf));
                                }

                                else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                                }

                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x7e, 0x57, 0xc5));
                                }
                            }
                        }
                        break;

                    // The GK70 passes repeat the same logic over their shorter lists of 85, 86 and
                    // 89 buttons.
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                        for (int i = 0; i < 85; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].IsMouseOver == true)
                            {
                                selectedKeyIndex = i;
                                if (DataCenter.PlatformInfo.UI_Platform == 2)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x30, 0x86, 0xc0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x47, 0x98, 0xcf));
                                }

                                else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                                }

                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x7e, 0x57, 0xc5));
                                }
                            }
                        }
                        break;

                    case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                        for (int i = 0; i < 86; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].IsMouseOver == true)
                            {
                                selectedKeyIndex = i;
                                if (DataCenter.PlatformInfo.UI_Platform == 2)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x30, 0x86, 0xc0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x47, 0x98, 0xcf));
                                }

                                else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                                }

                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x7e, 0x57, 0xc5));
                                }
                            }
                        }
                        break;
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                        for (int i = 0; i < 89; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].IsMouseOver == true)
                            {
                                selectedKeyIndex = i;
                                if (DataCenter.PlatformInfo.UI_Platform == 2)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x30, 0x86, 0xc0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x47, 0x98, 0xcf));
                                }

                                else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(33, 255, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                                }

                                else
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0xff, 0x7e, 0x57, 0xc5));
                                }
                            }
                        }
                        break;
                }

                // Once a key is accepted, _Border is hidden and the save and clear buttons are
                // turned back on.
                SetBorder(false);

                // The record checkbox is enabled but left unchecked, so recording for the new key
                // starts only when the user checks it.
                CheckBox_MacroRecord.IsEnabled = true;
                CheckBox_MacroRecord.IsChecked = false;

                // Called after MacroKeyIndex has been set from the clicked key and before
                // MacroKeyIndexReal is compared below; moving it after the comparison changes
                // which state that test sees.
                ReadMacroKeyIndex();

                
                // If the clicked key equals MacroKeyIndexReal, MacroEdit is called. For any other
                // key, both shared HookHandle lists are emptied so no earlier steps remain in
                // them.
                if (DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex == DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal)
                    MacroEdit();
                else
                {
                    HookHandle.Keyboard_MacroAllStepList.Clear();
                    HookHandle.Keyboard_myStringLists.Clear();               
                }

                // MacroKeyIndexPre is set to the new key only on this path; on the conflict path
                // it holds the current slot's stored code instead.
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex;
            }


        }

        /// <summary>
        /// Releasing either Shift key while the delay box has focus clears
        /// HookHandle.Keyboard_bApplyShift; releasing any other key leaves the flag as it is.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = false;
            }
        }        

        /// <summary>
        /// Macro mode shows the macro canvas, the record checkbox and the macro combo box, and
        /// hides the hotkey canvas. Hidden, unlike Collapsed, keeps each element's layout space, so
        /// switching modes does not move the surrounding layout.
        /// </summary>
        private void Keyboard_RadioButton_Macro_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Macro.Visibility = Visibility.Visible;
            Canvas_Hotkey.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            ComboBox_Macro.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Exact inverse of the macro handler: the hotkey canvas is shown, and the macro canvas,
        /// record checkbox and combo box are hidden.
        /// </summary>
        private void Keyboard_RadioButton_Hotkey_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Macro.Visibility = Visibility.Hidden;
            Canvas_Hotkey.Visibility = Visibility.Visible;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            ComboBox_Macro.Visibility = Visibility.Hidden;
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            // This event runs on the UI thread, so Sleep stops input handling and rendering for
            // 200 ms on every selection change in the step list.
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls sss by the raw wheel Delta with the sign flipped: a positive Delta lowers the
        /// offset. For example, offset 300 with Delta 120 requests 180, and Delta -120 requests
        /// 420.
        /// </summary>
        private void MyMouseWheelH(Object sender, RoutedEventArgs e)
        {
            // The direct cast depends on this handler being registered only for MouseWheelEvent,
            // as ListView_MacroSetting_Loaded does; routing another event here would throw
            // InvalidCastException.
            MouseWheelEventArgs eargs = (MouseWheelEventArgs)e;
            double MouseD = eargs.Delta;
            double oldPos = sss.VerticalOffset;
            double newPos = oldPos - MouseD;
            sss.ScrollToVerticalOffset(newPos);
        }
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo makes MyMouseWheelH run even after an inner
            // element, such as the list, has marked the wheel event as handled, so sss still
            // scrolls when the pointer is over the list.
            sss.AddHandler(UIElement.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Once the selected row is 7 or further down, sss jumps to (SelectedIndex - 7) * 72;
            // for example, index 10 gives 216. Indexes 0 to 6, and -1 for no selection, leave the
            // scroll position unchanged.
            if (ListView_MacroSetting.SelectedIndex >= 7)
                sss.ScrollToVerticalOffset((ListView_MacroSetting.SelectedIndex - 7) * 72);
        }

        

        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the delay radio button applies the selected text style to Text_ms.
            // TryFindResource returns null for a missing key, and the as-cast then passes null,
            // which drops the style.
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }
        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            // Unchecking restores the normal style, so the label's look always follows the radio
            // button's latest Checked or Unchecked event.
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }
        /// <summary>
        /// Ties the overlay and the two buttons together: true shows _Border and disables save and
        /// clear, and false hides it and enables them. The key click handler calls it with false
        /// after a key is accepted.
        /// </summary>
        private void SetBorder(bool result)
        {
            if (result == true)
            {
                _Border.Visibility = Visibility.Visible;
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
    }
}
