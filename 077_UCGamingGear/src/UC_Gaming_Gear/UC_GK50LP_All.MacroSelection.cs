/*
 * Responds to a change in the macro combo box by resetting macro editing state and redrawing the
 * highlight on one key-shape list. A reentrancy flag and a saved-state check come first. If the
 * saved-state check fails, a pop-up prompt appears and the combo snaps back to the device's stored
 * macro number. Otherwise the record box and step lists are reset, the device is switched to macro
 * mode and its button data reloaded. The device's language and keyboard type then choose a shape
 * list, a shape count and a key table; every shape is cleared and the first row matching the
 * device's macro key is highlighted in a platform-dependent colour. Save, clear and record are
 * enabled only when a row matches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CS_CommonAPI;

namespace UC_Gaming_Gear
{
    public partial class UC_GK50LP_All : UserControl
    {

        /// <summary>
        /// Runs on every selection change of the macro combo box, including changes this method
        /// makes itself. Its output is only state: selectedKeyIndex, the brushes on one shape list,
        /// the border set through SetBorder, and whether Button_MacroSettingSave,
        /// Button_MacroSettingClear and CheckBox_MacroRecord are enabled. Neither sender nor e is
        /// read. The new value is always taken from MacroModule.ComboBox_MacroSwitch.SelectedIndex,
        /// so the handler acts the same whichever source raised the event.
        /// </summary>
        private void ComboBox_Macro_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // bReturn is raised around a selection change made in code. Assigning SelectedIndex
            // raises SelectionChanged again before the assignment returns, and this early exit
            // stops that nested call from running any of the handler.
            if (bReturn)
            {
                return;
            }

            // When HookHandle.Keyboard_bSaved is false, the switch is refused. A prompt is shown
            // and the old selection is restored, and none of the reset, mode change or highlight
            // steps further down run.
            if (!HookHandle.Keyboard_bSaved)
            {
                // The prompt text is looked up under the resource key StringCheckApply, starting
                // from this control. TryFindResource gives null when the key is not found, and the
                // as-cast gives null for a resource that is not a string. In either case the text
                // becomes null instead of an exception being thrown.
                DataCenter._MainWindow._content.Text = (this.TryFindResource("StringCheckApply") as string);
                // Making grid_PopMessage visible is what shows the prompt. No path through this
                // handler hides it again.
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                // The flag has to be set before SelectedIndex is written. That write raises
                // SelectionChanged at once, and the nested call must meet the early return at the
                // top; otherwise it would land in this branch again and repeat the prompt.
                bReturn = true;
                // Puts the combo box back on the device's MacroNumber so the visible selection
                // agrees with the device data. If MacroNumber already equals SelectedIndex, no
                // selection change occurs and no nested event is raised.
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber;
                // Clearing the flag straight after the assignment limits the suppression to that
                // one change in code. If it stayed true, the check at the top would ignore every
                // later selection, including ones the user makes.
                bReturn = false;
                // Returning here leaves selectedKeyIndex, the step lists, the device mode and all
                // shape brushes as they were, so the screen keeps showing the previously chosen
                // macro.
                return;
            }

            // Only indices 0 through 30 are handled, 31 entries in all. An index of -1, which a
            // combo box reports when nothing is selected, and any index of 31 or more skip the
            // whole block, so nothing is reset or redrawn for them.
            if (MacroModule.ComboBox_MacroSwitch.SelectedIndex >= 0 && MacroModule.ComboBox_MacroSwitch.SelectedIndex < 31)
            {
                // 0xFF (255) is what selectedKeyIndex keeps when no table row matches below. It
                // cannot be mistaken for a matched row: the largest loop bound in this method is
                // 108, so a match is at most index 107.
                selectedKeyIndex = 0xFF;
                // The record box is unchecked on each accepted switch, before the step lists are
                // emptied. If it was checked, this assignment raises its Unchecked event, so any
                // handler attached to it runs at this point, before the clears below.
                CheckBox_MacroRecord.IsChecked = false;
                // 進入修改巨集後，需清除紀錄的巨集步驟
                HookHandle.Keyboard_MacroAllStepList.Clear();
                // The string list is emptied together with the step list, so both hold zero
                // entries when the newly selected macro is loaded.
                HookHandle.Keyboard_myStringLists.Clear();

                // 設定模式變更為巨集
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.ComboBox = Class_Keyboard_GK50LP_All.EnumComboBox.Macro;
                // The device is put into macro mode before ChangeMacro and GetButtonData run, so
                // both calls see ComboBox already set to EnumComboBox.Macro. Moving the assignment
                // below them would change the mode they run under.
                ChangeMacro();
                // GetButtonData runs after ChangeMacro. Language here and MacroKeyIndexReal in
                // every branch below are read from the device only after both calls, so the
                // matching uses whatever values these two calls leave behind.
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetButtonData();
                // Language chooses the shape list and key table. US and KR share
                // GK50_RadioButtonList_US with GK50_US, EU uses GK50_RadioButtonList_EU with
                // GK50_EU, and JP uses GK50_RadioButtonList_JP with a table chosen per keyboard
                // type.
                Class_Keyboard_GK50LP_All.EnumLanguage enum_lang = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language;
                // A language not listed below falls out of the switch without touching the layout
                // or the three controls. In that case selectedKeyIndex stays at 0xFF and the controls keep
                // their earlier state.
                switch (enum_lang)
                {
                    // US and KR fall through to one shared block, so both languages get the same
                    // shape list, table and shape counts.
                    case Class_Keyboard_GK50LP_All.EnumLanguage.US:
                    case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
                        // KeyboardType sets how many shapes are processed. The seven types in the
                        // first group use 103, and the two TKL types use 86. Any other type leaves
                        // this case without clearing, highlighting or touching the three controls.
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50_LP:
                            case MainWindow.EnumKeyboardType.GK71_Sonic:
                            case MainWindow.EnumKeyboardType.GK50_Elite:
                            case MainWindow.EnumKeyboardType.GK41:
                            case MainWindow.EnumKeyboardType.GK41_Lite:
                            case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            case MainWindow.EnumKeyboardType.STRIKE600:
                                // The first pass blanks shapes 0 to 102 with alpha 0x00 in both
                                // fill and stroke. It must cover the full range because the
                                // matching loop below returns at the first match; without this
                                // pass, shapes after the matched one would keep whatever highlight
                                // an earlier macro gave them.
                                for (int ii = 0; ii < 103; ii++)
                                {
                                    // Each assignment builds a new SolidColorBrush. Color.FromArgb
                                    // takes alpha first, so an alpha byte of 0x00 makes the brush
                                    // fully transparent whatever its colour bytes are.
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // The second pass walks the same 103 shapes in order and stops at
                                // the first row of GK50_US whose column 1 equals
                                // MacroKeyIndexReal. If that column holds a duplicate value, only
                                // the lowest matching row is highlighted.
                                for (int i = 0; i < 103; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // Row i of GK50_US is paired with shape i of the list purely
                                    // by index. The table therefore needs at least 103 rows and
                                    // two columns for this layout; a shorter table makes the read
                                    // throw IndexOutOfRangeException.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_US[i, 1])
                                    {
                                        // The byte cast loses nothing here because i is at most
                                        // 102 on this path. Worked example: if rows 0 to 4 fail
                                        // and row 5 matches, selectedKeyIndex becomes 5 and only
                                        // shape 5 is painted.
                                        selectedKeyIndex = (byte)i;
                                        // UI_Platform is a uint, so each Platform value is cast
                                        // before the comparison. Twelve platform values share the
                                        // first colour. DVT, DVT2 and DVT3 each get their own, and
                                        // every other value, including any platform not named
                                        // here, falls to the last branch.
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            // The fill repeats the stroke's RGB bytes with alpha
                                            // 0x21, which is 33 of 255 or about 13% opaque, so the
                                            // key face is only lightly tinted. Color.FromRgb gives
                                            // the outline full alpha 0xFF.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            // This branch follows the same scheme as the one
                                            // above: tinted fill at alpha 0x21 and an opaque
                                            // stroke of identical RGB bytes.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            // Both brushes again use one RGB triple, differing
                                            // only in alpha: 0x21 on the fill and full opacity on
                                            // the stroke.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            // Same pairing for DVT3. To change a platform colour,
                                            // the fill and stroke RGB bytes have to be edited
                                            // together, or the tint and the outline stop matching.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            // The fallback fill uses alpha 0x1E, which is 30 of
                                            // 255, rather than the 0x21 of the named platforms, so
                                            // its tint is slightly lighter than theirs.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // SetBorder(false) runs only after a match. Every miss
                                        // before it called SetBorder(true), so when a key is found
                                        // the last SetBorder call made is always the one with
                                        // false.
                                        SetBorder(false);
                                        // All three controls are enabled together, and only on a
                                        // match, so save, clear and record are available only
                                        // while a key shape is highlighted.
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        // Returning skips the remaining rows and every break
                                        // below. Shapes after the match stay transparent from the
                                        // first pass.
                                        return;
                                    }
                                    else
                                    {
                                        // Every row that fails the comparison sets the border with
                                        // true and disables the three controls. Rows before a
                                        // match only disable them briefly, because the match
                                        // enables them again. If no row matches, they stay
                                        // disabled after the last row and selectedKeyIndex stays
                                        // 0xFF.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached only when none of the 103 rows matched. All those shapes
                                // are transparent and the controls are disabled.
                                break;
                            // The two TKL types use the same US shape list and GK50_US table as
                            // the full-size group, limited to the first 86 entries.
                            case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                                // Only shapes 0 to 85 are cleared. Any shapes at index 86 or above
                                // in the US list are not touched on this path and keep whatever
                                // brushes they already had.
                                for (int ii = 0; ii < 86; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // Matching covers rows 0 to 85 in order, and as before the first
                                // hit ends the method.
                                for (int i = 0; i < 86; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // This is the same column-1 comparison as the full-size
                                    // layout. A macro key that appears only in rows 86 and above
                                    // of GK50_US is therefore never found for these two types.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_US[i, 1])
                                    {
                                        // i is at most 85 here, so the byte cast is again exact.
                                        selectedKeyIndex = (byte)i;
                                        // Colour choice is the same as in the full-size US layout,
                                        // with the same twelve values in the first group.
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            // The fill is again tinted at alpha 0x21, and the
                                            // opaque stroke shares its RGB bytes.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            // Platforms outside the named checks get the lighter
                                            // fallback tint here as well.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // On a match the border is set with false and the controls
                                        // are re-enabled, in the same order as in the full-size
                                        // layout.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        // The early return again leaves every later row and shape
                                        // alone.
                                        return;
                                    }
                                    else
                                    {
                                        // Each missed row disables the controls again, so with no
                                        // match across all 86 rows they end disabled.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached when rows 0 to 85 held no match.
                                break;
                        }
                        // Ends the US and KR case. A keyboard type that matched neither inner
                        // group arrives here with nothing redrawn, and selectedKeyIndex still
                        // 0xFF.
                        break;
                    // EU has the same two keyboard-type groups as US but one more entry in each:
                    // 104 shapes instead of 103 and 87 instead of 86. It uses
                    // GK50_RadioButtonList_EU and GK50_EU throughout.
                    case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50_LP:
                            case MainWindow.EnumKeyboardType.GK71_Sonic:
                            case MainWindow.EnumKeyboardType.GK50_Elite:
                            case MainWindow.EnumKeyboardType.GK41:
                            case MainWindow.EnumKeyboardType.GK41_Lite:
                            case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            case MainWindow.EnumKeyboardType.STRIKE600:
                                // Blanks EU shapes 0 to 103 before matching, for the same reason
                                // as in the US layout: the match loop stops early.
                                for (int ii = 0; ii < 104; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // Walks the same 104 EU shapes and returns at the first match.
                                for (int i = 0; i < 104; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // The EU table is compared on column 1, like the US table. It
                                    // needs at least 104 rows here, or the read throws.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_EU[i, 1])
                                    {
                                        // With 104 rows the largest index is 103, which still fits
                                        // in a byte.
                                        selectedKeyIndex = (byte)i;
                                        // The platform colour choice is unchanged from the US
                                        // branches. Only the list being painted differs.
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            // On the EU list the stroke also takes the
                                            // full-opacity RGB that the fill tints.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            // The fallback branch again uses fill alpha 0x1E with
                                            // an opaque stroke.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // The border and controls switch to their enabled state
                                        // only after the shape has been painted.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        // A miss on an EU row disables all three controls and sets
                                        // the border with true, the same as on the US list.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached only when none of the 104 EU rows matched.
                                break;
                            // The EU TKL types use the first 87 entries of the EU list and table.
                            case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                                // Clears EU shapes 0 to 86. Shapes at index 87 and above, if
                                // present, keep their brushes.
                                for (int ii = 0; ii < 87; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // Matching runs over the same 87 rows in order.
                                for (int i = 0; i < 87; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // A key that appears only in rows 87 or later of GK50_EU is
                                    // never matched for these types.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_EU[i, 1])
                                    {
                                        // i stays at or below 86 here.
                                        selectedKeyIndex = (byte)i;
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // A match on the EU TKL layout enables the same three
                                        // controls.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        // Each miss resets the controls to disabled.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached when rows 0 to 86 held no match.
                                break;
                        }
                        // Ends the EU case. Keyboard types outside both EU groups leave without
                        // any redraw.
                        break;

                    // JP has a separate branch for most keyboard types because both the count and
                    // the table differ. GK50_LP and the GK41 group use GK50_JP with 108 shapes.
                    // GK50_LPTKL uses GK50_JP_Elite with 91, and GK50_Elite uses GK50_JP_Elite
                    // with 107. GK71_Sonic and STRIKE600 use GK50_JP_Sonic with 107, and
                    // GK50_EliteTKL uses GK50_JP_Elite with 90.
                    case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50_LP:
                                // GK50_LP on JP clears 108 shapes, the largest count in this
                                // method.
                                for (int ii = 0; ii < 108; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // Matching runs over all 108 JP shapes against GK50_JP, and the
                                // first hit ends the method.
                                for (int i = 0; i < 108; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // GK50_JP must have at least 108 rows for this read to stay in
                                    // range.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP[i, 1])
                                    {
                                        // The largest index here is 107, still well below the 0xFF
                                        // value that marks no match.
                                        selectedKeyIndex = (byte)i;
                                        // Colour choice is the same as on every other layout.
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            // The JP list gets the same tinted fill and opaque
                                            // outline as the US and EU lists.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // A match enables save, clear and record on the JP layout
                                        // too.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        // Returns after the first JP match, leaving later shapes
                                        // as the clearing pass set them.
                                        return;
                                    }
                                    else
                                    {
                                        // A missed JP row disables the controls again.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached when none of the 108 JP rows matched.
                                break;
                            // On JP, GK50_LPTKL is compared against GK50_JP_Elite rather than
                            // GK50_JP, using the first 91 entries.
                            case MainWindow.EnumKeyboardType.GK50_LPTKL:
                                // Clears JP shapes 0 to 90. Shapes 91 and above are left as they
                                // were.
                                for (int ii = 0; ii < 91; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // The matching loop covers the same 91 rows.
                                for (int i = 0; i < 91; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // Column 1 of GK50_JP_Elite is the value compared here, so
                                    // this table must have at least 91 rows.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Elite[i, 1])
                                    {
                                        // i is at most 90 on this path.
                                        selectedKeyIndex = (byte)i;
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // The enable sequence matches that of the other layouts.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        // Each miss on this 91-row layout disables the controls.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached when rows 0 to 90 held no match.
                                break;
                            // GK50_Elite on JP uses the same GK50_JP_Elite table as the two TKL
                            // types but covers 107 entries.
                            case MainWindow.EnumKeyboardType.GK50_Elite:
                                // Clears JP shapes 0 to 106. Any shape at index 107 keeps its
                                // brushes on this path.
                                for (int ii = 0; ii < 107; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // Matching over 107 rows stops at the first hit.
                                for (int i = 0; i < 107; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // GK50_JP_Elite must hold at least 107 rows for this keyboard
                                    // type, more than either TKL type reads from it.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Elite[i, 1])
                                    {
                                        // i is at most 106 here.
                                        selectedKeyIndex = (byte)i;
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // A match enables the same three controls.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        // Each miss disables them again.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached when none of the 107 rows matched.
                                break;
                            // GK71_Sonic and STRIKE600 share one JP branch and are the only types
                            // read against GK50_JP_Sonic.
                            case MainWindow.EnumKeyboardType.GK71_Sonic:
                            case MainWindow.EnumKeyboardType.STRIKE600:
                                // Clears JP shapes 0 to 106 for these two types.
                                for (int ii = 0; ii < 107; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // The matching loop walks the same 107 rows.
                                for (int i = 0; i < 107; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // GK50_JP_Sonic is read on column 1 like the other tables and
                                    // needs at least 107 rows.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Sonic[i, 1])
                                    {
                                        // i is at most 106 here as well.
                                        selectedKeyIndex = (byte)i;
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // On a match the border is set with false and the controls
                                        // are enabled before returning.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        // A miss disables the three controls again.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached when none of the 107 rows matched.
                                break;
                            // The three GK41 types on JP share the GK50_LP path's table and count,
                            // GK50_JP with 108 shapes.
                            case MainWindow.EnumKeyboardType.GK41:
                            case MainWindow.EnumKeyboardType.GK41_Lite:
                            case MainWindow.EnumKeyboardType.GK41_STALKER2:
                                // Clears JP shapes 0 to 107.
                                for (int ii = 0; ii < 108; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // The matching loop covers all 108 rows in order.
                                for (int i = 0; i < 108; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // This is the same table and row range as the GK50_LP case, so
                                    // the same macro key highlights the same shape on these types.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP[i, 1])
                                    {
                                        // i is at most 107 here.
                                        selectedKeyIndex = (byte)i;
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // A match enables all three controls.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        // A miss disables them.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached when none of the 108 rows matched.
                                break;
                            // GK50_EliteTKL on JP reads the first 90 entries of GK50_JP_Elite, one
                            // fewer than GK50_LPTKL reads from the same table.
                            case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                                // Clears JP shapes 0 to 89. Shapes 90 and above keep their
                                // brushes.
                                for (int ii = 0; ii < 90; ii++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[ii].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }

                                // Matching over the same 90 rows returns at the first hit.
                                for (int i = 0; i < 90; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    // A key found only in rows 90 or later of GK50_JP_Elite is not
                                    // highlighted for this type, even though GK50_LPTKL and
                                    // GK50_Elite read those rows.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Elite[i, 1])
                                    {
                                        // i is at most 89 here.
                                        selectedKeyIndex = (byte)i;
                                        if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.GX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.BLGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.MVP ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.Focus ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK2 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.SSGX_QMK4 ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CodeXXGX_QMK ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX ||
                                            DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.CyberpunkGX_QMK)
                                        {
                                            // 紅色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xFF, 0x00, 0x00));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT)
                                        {
                                            // 金屬色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT2)
                                        {
                                            // 橘色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.Platform.DVT3)
                                        {
                                            // 粉色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                        }
                                        else
                                        {
                                            // 紫色
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                        }

                                        // The border is set with false and the controls enabled
                                        // for the matched row.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        return;
                                    }
                                    else
                                    {
                                        // Each miss leaves the controls disabled until a later row
                                        // matches.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                // Reached when rows 0 to 89 held no match.
                                break;
                        }
                        // Ends the JP case. A keyboard type matching no JP branch leaves with no
                        // shape cleared, selectedKeyIndex at 0xFF, and the three controls as they
                        // were.
                        break;
                }
            }
        }
    }
}
