/*
 * Reacts to a new choice in the macro combo box of a WPF keyboard page. While
 * HookHandle.Keyboard_bSaved is false, the choice is refused: a pop message opens and the box is
 * set back to the device's MacroNumber, and the bReturn flag silences the event that this reset
 * raises. Otherwise the handler drops the selected key and any recorded steps, and puts the device
 * object held on DataCenter._MainWindow into macro mode. It then calls ChangeMacro and
 * GetButtonData, and only after both return does it search the on-screen key shapes for the one
 * whose table entry equals MacroKeyIndexReal. The device's Language and the window's KeyboardType
 * decide which shape list, which key table and how many entries are searched. A found key is
 * tinted in a colour set picked by PlatformInfo.UI_Platform and unlocks the save, clear and record
 * controls, while a miss leaves them locked.
 */
#pragma warning disable 1591
#pragma warning disable 649

namespace UC_Dynamic
{
    using DataCenter;
    using SideMenu;
    using System.Windows;
    using System.Windows.Controls;

    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// UC_GK50LP_All.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Runs for every selection change of ComboBox_Macro, including changes the code makes
        /// itself by setting SelectedIndex, which is why the bReturn check comes first. The method
        /// returns nothing. Its results are the state it leaves behind: selectedKeyIndex, the two
        /// emptied HookHandle lists, the device's ComboBox mode, the shape colours, the border
        /// state set through SetBorder, and the enabled state of three controls.
        /// </summary>
        private void ComboBox_Macro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // bReturn is true only between the two assignments further down. A SelectionChanged
            // raised by that reset of SelectedIndex therefore leaves here at once, without showing
            // the message a second time or touching any state.
            if (bReturn)
            {
                return;
            }
            // A false Keyboard_bSaved blocks the switch entirely. Nothing below this check runs,
            // so the recorded steps, the record checkbox and the selected key all stay as they
            // were for the macro still on the device.
            if (HookHandle.Keyboard_bSaved == false)
            {
                // TryFindResource gives null when no resource has the key StringCheckApply, and
                // the as cast also turns a resource that is not a string into null, so Text may be
                // set to null instead of an exception being thrown.
                DataCenter._MainWindow._content.Text = TryFindResource("StringCheckApply") as string;
                // The message panel is only made visible here; nothing in this method hides it
                // again, so closing it is left to whatever handles that panel.
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                // The flag must be raised before SelectedIndex is set. WPF raises SelectionChanged
                // again when the index actually changes, and without the flag that nested call
                // would pass the first check, find Keyboard_bSaved still false and try to reset
                // the box again.
                bReturn = true;
                // Puts the box back on the macro the device still reports, so the shown choice and
                // MacroNumber agree after a refused switch.
                ComboBox_Macro.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber;
                // Lowered straight after the reset, so the next change made by the user is handled
                // normally again.
                bReturn = false;
                return;
            }
            // Index -1, which WPF uses when nothing is selected, and any index from 31 upward skip
            // the whole reset and highlight. Only the 31 positions 0 to 30 lead into the work
            // below.
            if (ComboBox_Macro.SelectedIndex >= 0 && ComboBox_Macro.SelectedIndex < 31)
            {
                // 0xFF, which is 255, stands for no key chosen. Only a match in the search below
                // replaces it, so it stays at 255 after a miss and also when the language or
                // keyboard type falls outside the switches.
                selectedKeyIndex = 0xFF;
                // Each accepted switch starts with recording unticked. This happens before the
                // step lists are cleared.
                CheckBox_MacroRecord.IsChecked = false;
                // Both HookHandle lists are emptied so that steps gathered for the previous macro
                // are not carried into the one just picked. Together with the untick above, the
                // new macro begins with no recorded input.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();
                // The device is put into macro mode before ChangeMacro and GetButtonData run, so
                // both calls see Macro as the active combo box.
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.ComboBox = Class_Keyboard_GK50LP_All.EnumComboBox.Macro;
                // The order is ChangeMacro, then GetButtonData, then the key search. The search
                // reads MacroKeyIndexReal and the key tables as those two calls leave them, so a
                // change to what either call stores also changes which key gets highlighted.
                ChangeMacro();
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetButtonData();
                // There is no default case. A language other than US, KR, EU or JP skips all
                // highlighting, and the buttons and border keep their earlier state while selectedKeyIndex
                // stays 0xFF.
                switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
                {
                    // US and KR share one branch because their case labels are stacked. A KR
                    // device is therefore matched against GK50_US and shown on
                    // GK50_RadioButtonList_US.
                    case Class_Keyboard_GK50LP_All.EnumLanguage.US:
                    case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
                        // Only five keyboard types are handled in this branch: four share the full
                        // layout and GK50_LPTKL has a shorter one. Any other KeyboardType leaves
                        // this inner switch with nothing changed.
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50_LP:
                            case MainWindow.EnumKeyboardType.GK41:
                            case MainWindow.EnumKeyboardType.GK50_Elite:
                            case MainWindow.EnumKeyboardType.GK71_Sonic:
                                // The first pass clears every one of the 103 shapes. It cannot be
                                // folded into the search loop, because that loop stops at the
                                // first match and would leave an old highlight on any shape after
                                // it. Both passes need GK50_RadioButtonList_US to hold at least
                                // 103 entries and GK50_US at least 103 rows.
                                for (int i = 0; i < 103; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                // The search pass walks the same 103 positions. It clears each
                                // shape again and compares column 1 of row i in GK50_US with
                                // MacroKeyIndexReal.
                                for (int i = 0; i < 103; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    // Example: rows 0 to 4 differ and row 5 equals
                                    // MacroKeyIndexReal. Iterations 0 to 4 each lock the controls,
                                    // then iteration 5 tints shape 5, unlocks them and breaks, so
                                    // the last state wins. If the same value also appears in a
                                    // later row, that row is never reached, because the first
                                    // match ends the loop.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_US[i, 1])
                                    {
                                        // selectedKeyIndex keeps the list position, 0 to 102 here, not the
                                        // table value.
                                        selectedKeyIndex = i;
                                        // UI_Platform picks the tint. The values 2 and 1 each have
                                        // their own colour pair, and every other value uses the
                                        // last branch.
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            // The fill has alpha 0x1E, which is 30 of 255 or about
                                            // 12 percent, so the key underneath stays readable.
                                            // The stroke comes from FromRgb and is fully opaque.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            // Alpha 0x21 is 33 of 255, about 13 percent, of pure
                                            // red, outlined in opaque red.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            // Uses the same 0x1E alpha as the first branch, with
                                            // fill and outline in one colour.
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        // Once a key is found, the border is set with
                                        // SetBorder(false), the opposite of the call on the
                                        // no-match path.
                                        SetBorder(false);
                                        // The save, clear and record controls are unlocked only
                                        // after a key has matched, so selectedKeyIndex already
                                        // holds a valid position when they become usable.
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        // This break leaves only the for loop. The inner switch
                                        // case ends at the break that follows the loop.
                                        break;
                                    }
                                    else
                                    {
                                        // Runs for every row that does not match. If none of the
                                        // 103 rows matches, the method ends with SetBorder(true)
                                        // called, the three controls disabled, every shape
                                        // transparent and selectedKeyIndex still 0xFF.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                            // The TKL layout uses the same US shape list and table but searches
                            // only their first 86 positions.
                            case MainWindow.EnumKeyboardType.GK50_LPTKL:
                                // Clears shapes 0 to 85. Entries from 86 upward in the US list are
                                // not touched on this path.
                                for (int i = 0; i < 86; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                // Runs the same search as the full layout, limited to 86 rows of
                                // GK50_US.
                                for (int i = 0; i < 86; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_US[i, 1])
                                    {
                                        selectedKeyIndex = i;
                                        // The platform colours are the same as in the full-layout
                                        // search.
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        // With only 86 rows searched, a value that appears only in
                                        // row 86 or later of GK50_US is not found, and the
                                        // controls stay locked.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                        }
                        // Ends the US and KR branch. C# does not allow control to fall from one
                        // non-empty case into the next, so this break is required.
                        break;
                    // EU has its own shape list and table. Each search goes one position further
                    // than in the US branch: 104 for the full layouts and 87 for TKL.
                    case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
                        // The same five keyboard types as in the US branch are handled here. Any
                        // other type changes nothing.
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50_LP:
                            case MainWindow.EnumKeyboardType.GK41:
                            case MainWindow.EnumKeyboardType.GK50_Elite:
                            case MainWindow.EnumKeyboardType.GK71_Sonic:
                                // Clears all 104 EU shapes before the search, for the same reason
                                // as in the US branch: the search loop can stop early.
                                for (int i = 0; i < 104; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                // Compares column 1 of each GK50_EU row with MacroKeyIndexReal.
                                // The first equal row is the one highlighted and stored in
                                // selectedKeyIndex.
                                for (int i = 0; i < 104; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_EU[i, 1])
                                    {
                                        selectedKeyIndex = i;
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        // A match sets the border and unlocks the controls exactly
                                        // as on the US path.
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        // Reached for each EU row that does not match. Only the
                                        // outcome of the last iteration stays visible.
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                            case MainWindow.EnumKeyboardType.GK50_LPTKL:
                                // On TKL the EU search covers 87 positions, so the list and the
                                // table each need at least 87 entries.
                                for (int i = 0; i < 87; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                // Runs the same search over rows 0 to 86 of GK50_EU.
                                for (int i = 0; i < 87; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_EU[i, 1])
                                    {
                                        selectedKeyIndex = i;
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                        }
                        break;
                    // JP handles each keyboard type on its own case, because the count and the
                    // table differ from type to type. All five types named in the other branches
                    // appear here.
                    case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            // GK50_LP compares 108 positions of GK50_RadioButtonList_JP against
                            // GK50_JP.
                            case MainWindow.EnumKeyboardType.GK50_LP:
                                // Clears 108 shapes, so the JP list must hold at least that many.
                                for (int i = 0; i < 108; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                // The search stops at the first row of GK50_JP whose column 1
                                // equals MacroKeyIndexReal.
                                for (int i = 0; i < 108; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP[i, 1])
                                    {
                                        selectedKeyIndex = i;
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                            // JP TKL searches 91 positions and compares them against
                            // GK50_JP_Elite, the same table the GK50_Elite case uses.
                            case MainWindow.EnumKeyboardType.GK50_LPTKL:
                                // Clears shapes 0 to 90 only. Shapes 91 to 107 of the JP list keep
                                // whatever colour they had.
                                for (int i = 0; i < 91; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                for (int i = 0; i < 91; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    // Column 1 of GK50_JP_Elite is read here for rows 0 to 90.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Elite[i, 1])
                                    {
                                        selectedKeyIndex = i;
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                            // GK50_Elite searches 107 positions of GK50_JP_Elite, so this table
                            // serves 91 rows for TKL and 107 rows here.
                            case MainWindow.EnumKeyboardType.GK50_Elite:
                                for (int i = 0; i < 107; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                for (int i = 0; i < 107; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    // A match in row i highlights JP shape i, with the same index
                                    // used for the table and the list.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Elite[i, 1])
                                    {
                                        selectedKeyIndex = i;
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                            // GK71_Sonic also searches 107 positions, but against its own table,
                            // GK50_JP_Sonic.
                            case MainWindow.EnumKeyboardType.GK71_Sonic:
                                for (int i = 0; i < 107; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                for (int i = 0; i < 107; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    // As in every branch, a miss in all 107 rows leaves the
                                    // controls locked and selectedKeyIndex at 0xFF.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP_Sonic[i, 1])
                                    {
                                        selectedKeyIndex = i;
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                            // GK41 searches the same way as GK50_LP: 108 positions against the
                            // GK50_JP table.
                            case MainWindow.EnumKeyboardType.GK41:
                                for (int i = 0; i < 108; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                                for (int i = 0; i < 108; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    // GK50_JP is shared between this case and the GK50_LP case, so
                                    // a change to that table affects both keyboard types.
                                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal == DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_JP[i, 1])
                                    {
                                        selectedKeyIndex = i;
                                        if (DataCenter.PlatformInfo.UI_Platform == 2)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 48, 134, 192));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                        }
                                        else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 255, 0, 0));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        else
                                        {
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x1E, 126, 87, 197));
                                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                        }
                                        SetBorder(false);
                                        Button_MacroSettingSave.IsEnabled = true;
                                        Button_MacroSettingClear.IsEnabled = true;
                                        CheckBox_MacroRecord.IsEnabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        SetBorder(true);
                                        Button_MacroSettingSave.IsEnabled = false;
                                        Button_MacroSettingClear.IsEnabled = false;
                                        CheckBox_MacroRecord.IsEnabled = false;
                                    }
                                }
                                break;
                        }
                        // Ends the JP branch. The method then returns with the key search
                        // finished, or skipped when no case applied.
                        break;
                }
            }
        }
    }
}
