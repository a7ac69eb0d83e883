/*
 * Handles a left-button release over the Strike keyboard's macro page and takes one of three
 * paths: returning from the shortcuts view to macro editing, taking the key under the pointer as
 * the macro's trigger key, or ignoring one click after an import. It reads and writes shared state
 * on DataCenter._MainWindow.Device_Keyboard_Strike and the partial-class fields
 * FromShortcutstoMacro, IsShortcuts, importing and selectedKeyIndex. All control access goes
 * through synchronous Dispatcher.Invoke calls, so values read on the UI thread are in the locals
 * before the next step runs. A picked key is first checked against the keys bound to other macro
 * slots. Only a free key is committed, highlighted and has its macro loaded.
 */
using HidSharp.Utility;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UC_Gaming_Gear;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {
        /// <summary>
        /// The order of the checks matters. The unsaved-changes guard comes first because it
        /// returns early. That return also skips hiding the load-image popup and the final
        /// MacroKeyIndexPre update at the end of the method.
        /// </summary>
        public void PreviewMouseLeftButtonUp_function(object sender, MouseButtonEventArgs e)
        {
            // selectindex is read once here, before any branch below can change the combo's
            // selection. The key-pick path later uses it for GetButtonData. The shortcuts branch
            // reads its own index separately.
            int selectindex = 0;
            bool bsave = false;

            // Dispatcher.Invoke blocks until the UI thread has run the lambda, so bsave and
            // selectindex hold the real values when the checks below read them.
            Dispatcher.Invoke((Action)(() =>
            {
                // Keyboard_bSaved is a static on HookHandle and is shared with the rest of the
                // macro page. The unsaved-changes guard below relies on it.
                bsave = HookHandle.Keyboard_bSaved;

                // SelectedIndex is -1 when the combo has no selection. That value flows into
                // GetButtonData(selectindex + 1) below as macro number 0.
                selectindex = MacroModule.ComboBox_MacroSwitch.SelectedIndex;
            }));

            // This is the return from the shortcuts page with edits not yet saved. The handler
            // shows the localized apply prompt and stops. FromShortcutstoMacro stays set, so the
            // next click runs this test again.
            if (FromShortcutstoMacro == true && !bsave)
            {
                Dispatcher.Invoke((Action)(() =>
                    {

                        // TryFindResource returns null when the key is not found, and the as-cast
                        // gives null for a resource that is not a string.
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckApply") as string;//"是否儲存目前設定？";
                        // The popup grid is only made visible here. This method does not wait for
                        // or read the user's answer.
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                    }));

                return;
            }
            else if (FromShortcutstoMacro == true)
            {
                // Clearing the flag before the back handler runs means this branch fires only once
                // per trip from the shortcuts page.
                FromShortcutstoMacro = false;

                Dispatcher.Invoke((Action)(() =>
                {
                    // Reuses the back button's click handler with this mouse event's sender and
                    // arguments. Execution then continues into the IsShortcuts and key-pick checks
                    // below within the same call.
                    Button_M_MacroSetting_Back_Click(sender,e);
                }));
            }

            // The shortcuts view is active, so the click switches the panel back to editing the
            // selected macro instead of picking a key.
            if (IsShortcuts == true)
            {
                int index = 0;
                Dispatcher.Invoke((Action)(() =>
                {
                    // Re-reads the combo selection on the UI thread. The value can differ from
                    // selectindex if the back handler above changed it.
                    index = MacroModule.ComboBox_MacroSwitch.SelectedIndex;
                }));

                // GetButtonData takes a 1-based macro number, so slot index 0 is requested as 1.
                DataCenter._MainWindow.Device_Keyboard_Strike.GetButtonData(index+1);

                // A nonzero MacroIndexArray entry means a key is bound to this slot. With a zero
                // entry the combo is left untouched.
                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[index] != 0)
                {
                    Dispatcher.Invoke((Action)(() =>
                    {
                        // Setting SelectedIndex to -1 and then back to index forces the combo to
                        // raise SelectionChanged even when index was already selected, so the
                        // slot's data is reloaded.
                        MacroModule.ComboBox_MacroSwitch.SelectedIndex = -1;
                        MacroModule.ComboBox_MacroSwitch.SelectedIndex = index;
                    }));
                }

                Dispatcher.Invoke((Action)(() =>
                    {
                        // SetOthers(false) runs before the visibility changes below. The record
                        // checkbox is enabled and unchecked so that macro editing resumes with
                        // recording off.
                        SetOthers(false);

                        CheckBox_MacroRecord.IsEnabled = true;
                        CheckBox_MacroRecord.IsChecked = false;

                        // Of the save and default buttons, only the macro ones stay visible. The
                        // M-key and scroll variants are collapsed so a save follows the macro
                        // path.
                        Button_Default.Visibility = Visibility.Visible;
                        Button_M_Scroll_Default.Visibility = Visibility.Collapsed;
                        Button_MSettingSave.Visibility = Visibility.Collapsed;
                        Button_MacroSettingSave.Visibility = Visibility.Visible;
                        Button_ScrollSettingSave.Visibility = Visibility.Collapsed;
                        Button_M_MacroSettingSave.Visibility = Visibility.Collapsed;

                        CheckBox_MacroRecord.Visibility = Visibility.Visible;
                        StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
                        Canvas_Step.Visibility = Visibility.Visible;
                        MacroModule.Visibility = Visibility.Visible;
                        // The M settings and scroll settings canvases are collapsed while the step
                        // canvas and macro module are shown. Only one right-hand panel is visible
                        // at a time.
                        Canvas_M_Setting.Visibility = Visibility.Collapsed;
                        Canvas_Scroll_Setting.Visibility = Visibility.Collapsed;

                        // Each language layout has its own set of overlay elements, and KR shares
                        // the US elements. Only the Strike_PRO USB and wireless types are handled.
                        // For any other keyboard type no overlay is reset and IsShortcuts stays
                        // true.
                        switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                        {
                            case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.US):
                            case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR):
                                switch (DataCenter._MainWindow.KeyboardType)
                                {
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):

                                        // An all-zero ARGB is fully transparent. Setting both Fill
                                        // and Stroke to it removes any selection look from the
                                        // M-area, M1 to M3 and scroll overlays.
                                        Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                        // The shortcut and scroll labels, lines and circles go
                                        // back to the grey that this method uses for every
                                        // unselected state.
                                        Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                        Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                        // IsShortcuts is cleared only after the visuals are reset,
                                        // so the next click takes the key-pick path instead of
                                        // this one.
                                        IsShortcuts = false;
                                        break;
                                }
                                break;
                            case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU):
                                switch (DataCenter._MainWindow.KeyboardType)
                                {
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):
                                        // The EU reset is the same as for US/KR, applied to the
                                        // EU-specific element names.
                                        Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                        // The same grey is applied to the EU shortcut and scroll
                                        // indicators.
                                        Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                        Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                        IsShortcuts = false;
                                        break;
                                }
                                break;
                            case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP):
                                switch (DataCenter._MainWindow.KeyboardType)
                                {
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):

                                        // JP has its own Shortcuts and ScrollWheelSettings
                                        // overlays in place of the MArea and Scroll elements used
                                        // by the other layouts.
                                        Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                        Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                        // The JP shortcut and scroll indicators return to the
                                        // shared unselected grey.
                                        Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                        Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                        Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                        IsShortcuts = false;
                                        break;
                                }
                                break;
                        }
                    }));
            }
            else if (importing == 0)
            {
                // importing is zero, so this is a normal key pick. This first pass only finds the
                // hovered key and stores its key code in MacroKeyIndexPreTest. Nothing is
                // committed until the duplicate check below passes.
                switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                {
                    // US and KR share the 103-entry US layout list and its GK50_US table.
                    case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.US):
                    case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR):
                        Dispatcher.Invoke((Action)(() =>
                            {
                                // As in the shortcuts branch, only the Strike_PRO types are
                                // handled. For other types MacroKeyIndexPreTest keeps whatever
                                // value it held before this click.
                                switch (DataCenter._MainWindow.KeyboardType)
                                {
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):
                                        // The bound is fixed at 103 and the list is indexed
                                        // directly, so GK50_RadioButtonList_US needs at least 103
                                        // entries. The loop has no break, so if several entries
                                        // report IsMouseOver the last one wins. If none does,
                                        // MacroKeyIndexPreTest keeps its previous value and the
                                        // checks below use that older value.
                                        for (int i = 0; i < 103; i++)
                                        {
                                            if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].IsMouseOver)
                                            {
                                                // Row i of GK50_US corresponds to entry i of the
                                                // radio-button list. Column 1 of that row is the key
                                                // code taken as the candidate trigger key.
                                                DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_Strike.GK50_US[i, 1];
                                                // Here the scroll overlay gets a transparent fill
                                                // but an opaque black stroke. This differs from the
                                                // fully transparent reset in the shortcuts branch.
                                                Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                                Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));

                                                Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                                Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                                Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                                // Of the MArea overlay, only its own fill and stroke
                                                // are cleared here. The M1 to M3 overlays are not
                                                // touched on this path.
                                                Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                                Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                                Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                                Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                                Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                                // Picking a key leaves shortcuts mode. The lines
                                                // that follow switch the right-hand side from scroll
                                                // settings to macro editing.
                                                IsShortcuts = false;

                                                // The scroll and M settings canvases and their
                                                // buttons are collapsed. The step canvas, macro
                                                // module and record controls are made visible.
                                                Canvas_Scroll_Setting.Visibility = Visibility.Collapsed;
                                                Button_M_Scroll_Default.Visibility = Visibility.Collapsed;
                                                Button_ScrollSettingSave.Visibility = Visibility.Collapsed;

                                                Button_MacroSettingSave.Visibility = Visibility.Visible;
                                                Canvas_Step.Visibility = Visibility.Visible;
                                                MacroModule.Visibility = Visibility.Visible;

                                                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                                                StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
                                                Button_Default.Visibility = Visibility.Visible;
                                                Canvas_M_Setting.Visibility = Visibility.Collapsed;
                                            }
                                        }
                                        break;
                                }
                            }));
                        break;
                    case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU):
                        // EU uses the 104-entry EU list and GK50_EU table, with the same UI
                        // changes as US/KR.
                        Dispatcher.Invoke((Action)(() =>
                            {
                                switch (DataCenter._MainWindow.KeyboardType)
                                {
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                    case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):
                                        // The loop is fixed at 104 entries, so
                                        // GK50_RadioButtonList_EU and GK50_EU need at least that
                                        // many rows.
                                        for (int i = 0; i < 104; i++)
                                        {
                                            if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].IsMouseOver)
                                            {
                                                // As for US, column 1 of the EU table row is the
                                                // candidate key code.
                                                DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_Strike.GK50_EU[i, 1];
                                                Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                                Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));

                                                Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                                Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                                Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                                Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                                Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                                Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                                Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                                Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                                IsShortcuts = false;

                                                Canvas_Scroll_Setting.Visibility = Visibility.Collapsed;
                                                Button_M_Scroll_Default.Visibility = Visibility.Collapsed;
                                                Button_ScrollSettingSave.Visibility = Visibility.Collapsed;

                                                Button_MacroSettingSave.Visibility = Visibility.Visible;
                                                Canvas_Step.Visibility = Visibility.Visible;
                                                MacroModule.Visibility = Visibility.Visible;

                                                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                                                StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
                                                Button_Default.Visibility = Visibility.Visible;
                                                Canvas_M_Setting.Visibility = Visibility.Collapsed;

                                            }
                                        }
                                        break;
                                }

                            }));
                        break;
                    case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP):
                        // JP uses the 107-entry JP list and GK50_JP table.
                        Dispatcher.Invoke((Action)(() =>
                        {
                            switch (DataCenter._MainWindow.KeyboardType)
                            {
                                case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):
                                    // The fixed bound of 107 requires GK50_RadioButtonList_JP and
                                    // GK50_JP to have at least 107 rows.
                                    for (int i = 0; i < 107; i++)
                                    {
                                        if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].IsMouseOver)
                                        {
                                            // Column 1 of the JP row gives the candidate key code,
                                            // as for the other layouts.
                                            DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest = DataCenter._MainWindow.Device_Keyboard_Strike.GK50_JP[i, 1];
                                            // The JP scroll-wheel overlay gets the same
                                            // transparent fill and black stroke as the Scroll
                                            // overlays in the other layouts.
                                            Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                            Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));

                                            Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                            Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                            Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                            Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                            Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));

                                            IsShortcuts = false;

                                            Canvas_Scroll_Setting.Visibility = Visibility.Collapsed;
                                            Button_M_Scroll_Default.Visibility = Visibility.Collapsed;
                                            Button_ScrollSettingSave.Visibility = Visibility.Collapsed;

                                            Button_MacroSettingSave.Visibility = Visibility.Visible;
                                            Canvas_Step.Visibility = Visibility.Visible;
                                            MacroModule.Visibility = Visibility.Visible;

                                            CheckBox_MacroRecord.Visibility = Visibility.Visible;
                                            StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
                                            Button_Default.Visibility = Visibility.Visible;
                                            Canvas_M_Setting.Visibility = Visibility.Collapsed;
                                        }
                                    }
                                    break;
                            }
                        }));
                        break;
                }

                // bCheck becomes true when the candidate key is already the real key of another
                // macro slot. Example: MacroNumber 3, MacroKeyIndexPreTest 17 and
                // MacroKeyIndexReal_Array[0] 17 give bCheck true. If only entry 2 holds 17, bCheck
                // stays false.
                bool bCheck = false;
                // All 30 entries of MacroKeyIndexReal_Array are scanned, so the array needs at
                // least 30 entries.
                for (int i = 0; i < 30; i++)
                {
                    // The slot being edited, MacroNumber - 1 (MacroNumber is 1-based), is skipped.
                    // This lets a macro re-pick the key it already uses.
                    if ((DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest == DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i]) && (i != DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1))
                    {
                        // On a clash, MacroKeyIndexPre is set to the unchanged MacroKeyIndex. The
                        // loop does not break, so later matches only repeat the same assignment.
                        DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex;
                        bCheck = true;
                    }
                }

                // Logs the check result, the candidate key, the zero-based slot being edited and
                // that slot's current real key, in that order and separated by slashes.
                DataCenter._MainWindow.ProgramLogMessagePrint("Debug Check Macro : " + bCheck.ToString() + "/" + DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest + "/" + (DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1) + "/" + DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber - 1]);
                
                // On a clash, the handler shows the StringCheckMacro message. MacroKeyIndex, the
                // key highlight and the step list stay as they were.
                if (bCheck == true)
                {
                    Dispatcher.Invoke((Action)(() =>
                    {
                        // The message text comes from the StringCheckMacro resource. As above, it
                        // is null if the resource is missing or is not a string.
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringCheckMacro") as string;// "目前設定無法套用於一般模式";
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }));

                }
                else
                {
                    // With no clash, the candidate becomes the committed MacroKeyIndex. This
                    // happens before the highlight and slot lookup below, and the slot lookup
                    // depends on it.
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest;

                    // A second pass over the same layout list. Every key's Fill and Stroke is
                    // cleared, and then any key under the pointer is painted, so only hovered keys
                    // keep a highlight.
                    switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                    {
                        case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.US):
                        case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR):
                            switch (DataCenter._MainWindow.KeyboardType)
                            {
                                case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):

                                    Dispatcher.Invoke((Action)(() =>
                                        {
                                            // Clearing and painting share one loop. This works
                                            // because each entry is cleared just before its own
                                            // IsMouseOver test.
                                            for (int i = 0; i < 103; i++)
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                                if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].IsMouseOver)
                                                {
                                                    // selectedKeyIndex records the row of the highlighted key in the
                                                    // layout list, not its macro key index.
                                                    selectedKeyIndex = i;
                                                    // The highlight colour depends on
                                                    // DataCenter.PlatformInfo.UI_Platform. Each branch
                                                    // uses a translucent Fill with alpha 0x1e or 0x21
                                                    // (30 or 33 of 255) and the same RGB as its opaque
                                                    // Stroke. Values not listed fall through to the
                                                    // final else.
                                                    if ((DataCenter.PlatformInfo.UI_Platform == 3) || (DataCenter.PlatformInfo.UI_Platform == 4))
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3b, 0x3b));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xee, 0x99, 0x1a));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xee, 0x99, 0x1a));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xe8, 0x51, 0x97));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xe8, 0x51, 0x97));
                                                    }
                                                    else
                                                    {
                                                        // Any UI_Platform value other than 3, 4, 10, 11 or
                                                        // 12 gets this fill and stroke pair.
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xeb, 0x2c, 0x43));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0xeb, 0x2c, 0x43));
                                                    }
                                                }
                                            }
                                        }));
                                    break;
                            }
                            break;
                        case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU):
                            switch (DataCenter._MainWindow.KeyboardType)
                            {
                                case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):

                                    // EU uses the same clear-then-paint pass and platform colours
                                    // as US/KR.
                                    Dispatcher.Invoke((Action)(() =>
                                        {
                                            // The bound of 104 matches the EU key-search loop
                                            // above. The two passes must agree so that the
                                            // highlighted key is the one just committed.
                                            for (int i = 0; i < 104; i++)
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                                if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].IsMouseOver)
                                                {
                                                    // selectedKeyIndex holds the EU list row, which is
                                                    // the same row used for MacroKeyIndexPreTest in the
                                                    // first pass.
                                                    selectedKeyIndex = i;
                                                    if ((DataCenter.PlatformInfo.UI_Platform == 3) || (DataCenter.PlatformInfo.UI_Platform == 4))
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3b, 0x3b));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xee, 0x99, 0x1a));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xee, 0x99, 0x1a));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xe8, 0x51, 0x97));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xe8, 0x51, 0x97));
                                                    }
                                                    else
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xeb, 0x2c, 0x43));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromRgb(0xeb, 0x2c, 0x43));
                                                    }
                                                }
                                            }
                                        }));
                                    break;
                            }
                            break;
                        case (Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP):
                            switch (DataCenter._MainWindow.KeyboardType)
                            {
                                case (MainWindow.EnumKeyboardType.Strike_PRO_USB):
                                case (MainWindow.EnumKeyboardType.Strike_PRO_WIRELESS):

                                    // JP uses the same clear-then-paint pass over its 107 entries.
                                    Dispatcher.Invoke((Action)(() =>
                                        {
                                            for (int i = 0; i < 107; i++)
                                            {
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                                                if (DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].IsMouseOver)
                                                {
                                                    selectedKeyIndex = i;
                                                    // The JP branch maps platforms differently from
                                                    // US/KR and EU. Platforms 1, 2 and 5 to 8 get the
                                                    // pair the other layouts use as their default. The
                                                    // final else gets the pair the others give to
                                                    // platforms 3 and 4. Values here are decimal, so 33,
                                                    // 235, 44, 67 equals 0x21, 0xeb, 0x2c, 0x43.
                                                    if ((DataCenter.PlatformInfo.UI_Platform == 1) || (DataCenter.PlatformInfo.UI_Platform == 2) ||
                                            (DataCenter.PlatformInfo.UI_Platform == 5) || (DataCenter.PlatformInfo.UI_Platform == 6) ||
                                            (DataCenter.PlatformInfo.UI_Platform == 7) || (DataCenter.PlatformInfo.UI_Platform == 8))
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == 12)
                                                    {
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                                    }
                                                    else
                                                    {
                                                        // Any JP platform not matched above, including 3 and
                                                        // 4, gets this pair with alpha 30.
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                                        DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));

                                                    }
                                                }
                                            }
                                        }));
                                    break;
                            }
                            break;
                    }

                    // Shows the macro-editing panel the same way the shortcuts branch does, and
                    // also collapses the scroll settings canvas.
                    Dispatcher.Invoke((Action)(() =>
                        {
                            SetOthers(false);

                            // Recording is switched off on every successful key pick, so a new key
                            // never starts with recording left on from earlier.
                            CheckBox_MacroRecord.IsEnabled = true;
                            CheckBox_MacroRecord.IsChecked = false;

                            Button_Default.Visibility = Visibility.Visible;
                            Button_M_Scroll_Default.Visibility = Visibility.Collapsed;
                            Button_MSettingSave.Visibility = Visibility.Collapsed;
                            Button_MacroSettingSave.Visibility = Visibility.Visible;
                            Button_ScrollSettingSave.Visibility = Visibility.Collapsed;
                            Button_M_MacroSettingSave.Visibility = Visibility.Collapsed;

                            CheckBox_MacroRecord.Visibility = Visibility.Visible;
                            StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
                            Canvas_Step.Visibility = Visibility.Visible;
                            MacroModule.Visibility = Visibility.Visible;
                            Canvas_M_Setting.Visibility = Visibility.Collapsed;

                            Canvas_Scroll_Setting.Visibility = Visibility.Collapsed;
                        }));
                    // Loads button data for the macro that was selected when the click began
                    // (selectindex + 1, 1-based). This is not necessarily the slot found below.
                    DataCenter._MainWindow.Device_Keyboard_Strike.GetButtonData(selectindex + 1);

                    // Find which macro slot contains the selected MacroKeyIndex
                    int foundMacroSlot = -1;
                    // Only slots 0 to 28 are searched, and the first match wins. Example:
                    // MacroKeyIndex 17 and MacroIndexArray[4] 17 give foundMacroSlot 4, even if a
                    // later slot also holds 17.
                    for (int i = 0; i < 29; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[i] == DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex)
                        {
                            foundMacroSlot = i;
                            break;
                        }
                    }

                    // foundMacroSlot stays -1 when no searched slot is bound to this key.
                    if (foundMacroSlot != -1)
                    {
                        // Found a macro assigned to this key
                        Dispatcher.Invoke((Action)(() =>
                        {
                            //这里会触发Handle_ComboBox_MacroSwitch_SelectionChanged和Collection_change
                            if (MacroModule.ComboBox_MacroSwitch.SelectedIndex != foundMacroSlot)
                            {
                                // Assigning only when the index differs avoids raising the
                                // selection events when that slot is already shown. ChangeMacro on
                                // the next line runs in both cases.
                                MacroModule.ComboBox_MacroSwitch.SelectedIndex = foundMacroSlot;
                            }

                            // Load the macro data to match user's selection
                            ChangeMacro();
                        }));
                    }
                    else
                    {
                        // This key has no macro assigned yet
                        Dispatcher.Invoke((Action)(() =>
                        {
                            // When nothing is selected and the combo has at least one item, slot 0
                            // becomes selected. An existing selection is kept even though it is
                            // not bound to this key.
                            if (MacroModule.ComboBox_MacroSwitch.SelectedIndex == -1 && MacroModule.ComboBox_MacroSwitch.Items.Count > 0)
                            {
                                MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                            }
                            // Clear the displayed data since no macro is assigned
                            HookHandle.Keyboard_MacroAllStepList.Clear();
                            // The step list and its string list are both emptied so the two
                            // HookHandle collections stay the same length.
                            HookHandle.Keyboard_myStringLists.Clear();
                            // Setting ItemsSource to null and then back to the same collection
                            // makes the ListView rebind and redraw the now empty list.
                            ListView_MacroSetting.ItemsSource = null;
                            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                        }));
                    }
                }
            }
            else
            {
                // A nonzero importing value makes this click only reset the flag. One mouse-up
                // after an import therefore does no key picking, and any nonzero value is treated
                // the same.
                importing = 0;
            }

            Dispatcher.Invoke((Action)(() =>
                {
                    // Hides the load-image popup on every path except the early return for unsaved
                    // changes.
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                }));

            // On each path that reaches here, MacroKeyIndexPre ends equal to MacroKeyIndex,
            // whether the pick was committed, rejected or skipped. The early return above leaves
            // it unchanged.
            DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPre = DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex;

        }
    }
}
