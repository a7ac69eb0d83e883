/*
 * Handles clicks on the on-screen keyboard key shapes in the macro editor, along with several
 * small handlers for the macro panel. On left-button release, the key under the pointer is looked
 * up in the current layout's key table to get MacroKeyIndex. That value is checked against the
 * values held in the 12 macro slots and, if it is not taken by another slot, the key is
 * highlighted while every other key shape is cleared. The method then resets the record checkbox
 * and border, and either calls MacroEdit or empties the shared HookHandle step lists;
 * MacroKeyIndex, MacroKeyIndexPre and MacroKeyIndexReal_Array live on the shared
 * Device_Keyboard_GK7080 object and persist between clicks. The remaining handlers switch between
 * macro and hotkey panels, drive the macro list's scrolling, and restyle the delay-time label.
 */
using static UC_Gaming_Gear.Class_Keyboard_GK7080;
using RawInput_dll;
using System.IO.Compression;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace UC_Gaming_Gear
{
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Runs on left-button release over the keyboard image and works in phases whose order
        /// matters. It resolves the hovered key to a table value, rejects it if another macro slot
        /// already holds that value, and only then repaints the key shapes and loads or clears the
        /// step lists. A rejected key therefore leaves the current highlight and the step lists
        /// untouched.
        /// </summary>
        private void PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // bImport acts as a one-shot guard: when set, this release is swallowed and the flag
            // cleared, so exactly one mouse-up after it is set does nothing and the next one is
            // processed normally.
            if (DataCenter._MainWindow.Device_Keyboard_GK7080.bImport)
            {
                DataCenter._MainWindow.Device_Keyboard_GK7080.bImport = false;
                return;
            }

            // Each layout has its own button list, key table and button count, and column 1 of the
            // chosen table row supplies MacroKeyIndex. The loops do not break, so if more than one
            // shape reports IsMouseOver the last one wins. If none does, MacroKeyIndex keeps the
            // value it already had.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case EnumLanguage.GK80_US:
                    for (int i = 0; i < 102; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].IsMouseOver)
                        {
                            // From button 80 onward the table row is two ahead of the button
                            // index: button 79 reads row 79, button 80 reads row 82 and button 101
                            // reads row 103, so rows 80 and 81 are never read here. The other
                            // layouts apply the same two-row shift at their own threshold.
                            if (i >= 80)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[i, 1];
                        }
                    }
                    break;
                // Same lookup over 103 buttons with the shift starting at 81, so button 80 reads
                // row 80 and button 81 reads row 83.
                case EnumLanguage.GK80_EU:
                    for (int i = 0; i < 103; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].IsMouseOver)
                        {
                            if (i >= 81)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[i, 1];
                        }
                    }
                    break;
                // 106 buttons with the shift from 84: button 84 reads row 86 and the last button,
                // 105, reads row 107.
                case EnumLanguage.GK80_JP:
                    for (int i = 0; i < 106; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].IsMouseOver)
                        {
                            if (i >= 84)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[i, 1];
                        }
                    }
                    break;
                // The GK70 layouts reuse the GK80 thresholds with fewer buttons: 85 here, so only
                // buttons 80 to 84 take the shifted rows 82 to 86.
                case EnumLanguage.GK70_US:
                    for (int i = 0; i < 85; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].IsMouseOver)
                        {
                            if (i >= 80)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[i, 1];
                        }
                    }
                    break;
                // 86 buttons with the shift from 81, so buttons 81 to 85 read rows 83 to 87.
                case EnumLanguage.GK70_EU:
                    for (int i = 0; i < 86; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].IsMouseOver)
                        {
                            if (i >= 81)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[i, 1];
                        }
                    }
                    break;
                // 89 buttons with the shift from 84, so buttons 84 to 88 read rows 86 to 90.
                case EnumLanguage.GK70_JP:
                    for (int i = 0; i < 89; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].IsMouseOver)
                        {
                            if (i >= 84)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[i, 1];
                        }
                    }
                    break;
            }
            // result becomes true when the chosen value already sits in a different macro slot.
            // MacroNumber is treated as 1-based, so slot MacroNumber - 1 is excluded and
            // re-picking the value held by that slot is accepted. Example: with MacroNumber 3, a
            // match in slot 5 sets result, while a match only in slot 2 leaves it false.
            bool result = false;
            for (int i = 0; i < 12; i++)
            {
                if (DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex == DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[i] && i != DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1)
                {
                    // On a conflict, MacroKeyIndexPre is set to the value stored for slot
                    // MacroNumber - 1 rather than to the rejected key.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[(DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1)];
                    result = true;
                }
            }

            // On a conflict, the localized StringCheckMacro text is shown in the main window's
            // pop-up grid. The method then returns before any highlight or step-list change.
            if (result)
            {
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckMacro") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                // Second pass over the same layout. Every shape is first made fully transparent
                // (alpha 0 in both fill and stroke) so that at most one key stays highlighted. The
                // hovered shape then gets a translucent fill and an opaque stroke whose colors
                // depend on UI_Platform; values 2 and 1 have their own colors and any other value
                // falls to the last branch.
                case EnumLanguage.GK80_US:
                    for (int i = 0; i < 102; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].IsMouseOver)
                        {
                            // selectedKeyIndex records the index of the highlighted button in the current
                            // layout's button list. It is not the table row, so no two-row offset
                            // is applied.
                            selectedKeyIndex = i;

                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)0x30, (byte)0x86, (byte)0xC0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x47, (byte)0x98, (byte)0xCF));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x21, (byte)0xFF, (byte)0x00, (byte)0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0xFF, (byte)0x00, (byte)0x00));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)126, (byte)87, (byte)197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x7E, (byte)0x57, (byte)0xC5));
                            }
                        }
                    }
                    break;
                // Same reset-then-highlight pass for the 103-button layout, using the same three
                // UI_Platform color branches.
                case EnumLanguage.GK80_EU:
                    for (int i = 0; i < 103; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].IsMouseOver)
                        {
                            selectedKeyIndex = i;
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)0x30, (byte)0x86, (byte)0xC0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x47, (byte)0x98, (byte)0xCF));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x21, (byte)0xFF, (byte)0x00, (byte)0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0xFF, (byte)0x00, (byte)0x00));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)126, (byte)87, (byte)197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x7E, (byte)0x57, (byte)0xC5));
                            }
                        }
                    }
                    break;
                // Same pass for the 106-button layout; its count matches the lookup loop above so
                // both passes cover the same shapes.
                case EnumLanguage.GK80_JP:
                    for (int i = 0; i < 106; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].IsMouseOver)
                        {
                            selectedKeyIndex = i;
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)0x30, (byte)0x86, (byte)0xC0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x47, (byte)0x98, (byte)0xCF));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x21, (byte)0xFF, (byte)0x00, (byte)0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0xFF, (byte)0x00, (byte)0x00));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)126, (byte)87, (byte)197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x7E, (byte)0x57, (byte)0xC5));
                            }
                        }
                    }
                    break;
                // The GK70 layouts repeat the pass with 85, 86 and 89 buttons, the same counts
                // used by their lookup loops.
                case EnumLanguage.GK70_US:
                    for (int i = 0; i < 85; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].IsMouseOver)
                        {
                            selectedKeyIndex = i;
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)0x30, (byte)0x86, (byte)0xC0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x47, (byte)0x98, (byte)0xCF));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x21, (byte)0xFF, (byte)0x00, (byte)0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0xFF, (byte)0x00, (byte)0x00));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)126, (byte)87, (byte)197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x7E, (byte)0x57, (byte)0xC5));
                            }
                        }
                    }
                    break;
                case EnumLanguage.GK70_EU:
                    for (int i = 0; i < 86; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].IsMouseOver)
                        {
                            selectedKeyIndex = i;
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)0x30, (byte)0x86, (byte)0xC0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x47, (byte)0x98, (byte)0xCF));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x21, (byte)0xFF, (byte)0x00, (byte)0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0xFF, (byte)0x00, (byte)0x00));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)126, (byte)87, (byte)197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x7E, (byte)0x57, (byte)0xC5));
                            }
                        }
                    }
                    break;
                case EnumLanguage.GK70_JP:
                    for (int i = 0; i < 89; i++)
                    {
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb((byte)0, (byte)0, (byte)0, (byte)0));
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].IsMouseOver)
                        {
                            selectedKeyIndex = i;
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)0x30, (byte)0x86, (byte)0xC0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x47, (byte)0x98, (byte)0xCF));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x21, (byte)0xFF, (byte)0x00, (byte)0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0xFF, (byte)0x00, (byte)0x00));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb((byte)0x1E, (byte)126, (byte)87, (byte)197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb((byte)0x7E, (byte)0x57, (byte)0xC5));
                            }
                        }
                    }
                    break;
            }
            // Reached only for a key that passed the conflict check. SetBorder(false) hides the
            // _Border overlay and re-enables Save and Clear. The record checkbox is then enabled
            // and unchecked, so recording starts from off.
            SetBorder(false);
            CheckBox_MacroRecord.IsEnabled = true;
            CheckBox_MacroRecord.IsChecked = false;
            // ReadMacroKeyIndex runs before the test of MacroKeyIndex against MacroKeyIndexReal.
            // When the two match, MacroEdit is called; otherwise both HookHandle lists are
            // emptied, so the editor holds no steps for this key.
            ReadMacroKeyIndex();
            if (DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex == DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal)
                MacroEdit();
            else
            {
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
            }
            // This assignment comes after the step lists are loaded or cleared, so
            // MacroKeyIndexPre holds the key accepted on this click.
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex;
        }
        #region 延时

        /// <summary>
        /// Releasing either Shift key clears HookHandle.Keyboard_bApplyShift; every other key
        /// release is ignored.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = false;
            }
        }
        #endregion 延时

        #region 切换 宏快捷键

        /// <summary>
        /// Macro and hotkey modes are exclusive views: each handler shows its own canvas and
        /// collapses the other. The record checkbox and macro combo box are visible only in macro
        /// mode. Collapsed also removes these elements from layout, not just from view.
        /// </summary>
        private void Keyboard_RadioButton_Macro_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Macro.Visibility = Visibility.Visible;
            Canvas_Hotkey.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            ComboBox_Macro.Visibility = Visibility.Visible;
        }
        private void Keyboard_RadioButton_Hotkey_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Macro.Visibility = Visibility.Collapsed;
            Canvas_Hotkey.Visibility = Visibility.Visible;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            ComboBox_Macro.Visibility = Visibility.Collapsed;
        }

        #endregion 切换 宏快捷键

        #region 宏 Setting

        #region 快捷设置列表滚动条


        /// <summary>
        /// Thread.Sleep runs on the UI thread here, so every selection change blocks input and
        /// rendering for 200 ms before the handler returns.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls sss by the raw wheel delta. Delta is positive when the wheel turns away from the
        /// user, so subtracting it moves toward the top; one standard notch of 120 shifts the
        /// offset by 120 units. The cast assumes e is a MouseWheelEventArgs, which holds because
        /// the handler is registered only for MouseWheelEvent.
        /// </summary>
        void MyMouseWheelH(object sender, RoutedEventArgs e)  //滚动条事件
        {
            double delta = ((MouseWheelEventArgs)e).Delta;
            double a = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(a - delta);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo makes MyMouseWheelH run even when an inner element
            // has already marked the wheel event handled.
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Items 0 to 6 never scroll, and neither does a SelectedIndex of -1 with nothing
            // selected. From item 7 on, the list advances 72 units per item past the seventh; for
            // example, index 10 gives (10 - 7) * 72 = 216.
            if (ListView_MacroSetting.SelectedIndex >= 7)
                sss.ScrollToVerticalOffset((ListView_MacroSetting.SelectedIndex - 7) * 72);
        }
        #endregion 快捷设置列表滚动条


        #region 延时

        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // The two delay-time handlers swap Text_ms between the selected and normal TextBlock
            // styles. If a key is missing, TryFindResource returns null and the cast leaves
            // Text_ms with no explicit style.
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        #endregion 延时

        /// <summary>
        /// true shows the _Border overlay and disables Save and Clear; false hides the overlay and
        /// enables both buttons. PreviewMouseLeftButtonUp uses false after a key passes the
        /// conflict check.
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
        #endregion 宏 Setting
    }
}
