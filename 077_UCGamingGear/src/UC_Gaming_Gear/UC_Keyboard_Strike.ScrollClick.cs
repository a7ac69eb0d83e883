/*
 * Switches the keyboard editor to its scroll-wheel settings view when the left mouse button is
 * released on the scroll radio button. The handler first shows the scroll default and save buttons
 * and the scroll settings canvas, hides the macro, M-area and step controls, and resets the
 * shortcut state and the device's MacroKeyIndex. For two keyboard types, it then uses the device's
 * language to pick the US/KR, EU or JP key list and element set. It clears every key highlight,
 * greys the shortcuts entry and colours the scroll entry by UI_Platform. It ends with
 * SetOthers(false), and exceptions are logged through the main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Gaming_Gear {
    public partial class UC_Keyboard_Strike : UserControl {
        /// <summary>
        /// Runs on PreviewMouseLeftButtonUp, the tunnelling release event, so it fires before
        /// bubbling MouseLeftButtonUp handlers on the same element. The work splits in two. Panel
        /// switching happens for every keyboard. Highlight work happens only when the keyboard type
        /// is FormosaIIIRGB or Strike_Pro_BLKRGB and the language is US, KR, EU or JP.
        /// </summary>
        private void Strike_Pro_RadioButton_Scroll_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            try {
                // Buttons come first. Of the default buttons only Button_M_Scroll_Default stays
                // visible, and of the save buttons only Button_ScrollSettingSave, so the scroll
                // save button is the only save button shown in this view.
                this.Button_Default.Visibility = Visibility.Hidden;
                this.Button_M_Scroll_Default.Visibility = Visibility.Visible;
                this.Button_MSettingSave.Visibility = Visibility.Hidden;
                this.Button_MacroSettingSave.Visibility = Visibility.Hidden;
                this.Button_ScrollSettingSave.Visibility = Visibility.Visible;
                this.Button_M_MacroSettingSave.Visibility = Visibility.Hidden;
                this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                this.StackPanel_Disable_MacroRename.Visibility = Visibility.Hidden;

                // Of the step canvas, macro module and settings canvases, only
                // Canvas_Scroll_Setting is left visible. Hidden keeps the hidden elements' layout
                // space, unlike Collapsed.
                this.Canvas_Step.Visibility = Visibility.Hidden;
                this.MacroModule.Visibility = Visibility.Hidden;
                this.Canvas_M_Setting.Visibility = Visibility.Hidden;
                this.Canvas_Scroll_Setting.Visibility = Visibility.Visible;
                // IsShortcuts is cleared before the switch, so it is false afterwards for every
                // language and keyboard type, even when no branch below runs.
                this.IsShortcuts = false;
                // MacroKeyIndex on the device object held by the main window is overwritten with
                // MacroKeyIndexPreTest, so whatever value it held before this click is replaced
                // here.
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndex = DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest;
                // The language decides which key list and which set of named elements are touched.
                // A language with no case here, or a keyboard type other than the two checked in
                // each case, leaves every key and label as it was; only the steps above and
                // SetOthers run.
                switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language) {
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.FormosaIIIRGB) ||
                            (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.Strike_Pro_BLKRGB)) {
                            // Clears the highlight of keys 0 to 102 of the US list by giving Fill
                            // and Stroke a brush with alpha 0, which is fully transparent. The
                            // list must hold at least 103 entries. A shorter list throws, the
                            // catch logs it, and the steps after the loop, including SetOthers, do
                            // not run, while the visibility changes above stay applied.
                            for (int i = 0; i < 103; i++) {
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill =
                                    new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke =
                                       new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            // Sets selectedKeyIndex to 255 in every layout branch. The value is kept as it
                            // stands.
                            selectedKeyIndex = 255;

                            // The M-area button loses its highlight, and the shortcut name, line
                            // and circle turn to RGB 85, 94, 107. The EU and JP branches use the
                            // same grey, so shortcuts read as unselected in every layout.
                            this.Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            this.Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            this.Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            this.Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            this.Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            // UI_Platform picks the accent for the scroll entry. Values 3 or 4
                            // give RGB 126, 87, 197; 10, 11 and 12 each have their own colour; any
                            // other value falls to 235, 44, 67. Each branch sets the same five
                            // properties: the button fill at low alpha, and the stroke and labels
                            // at full opacity.
                            if ((DataCenter.PlatformInfo.UI_Platform == 3) ||
                                (DataCenter.PlatformInfo.UI_Platform == 4)) {
                                // A fill alpha of 30 is about 12% of 255, so the accent shows as a
                                // faint tint inside a solid outline. The other branches use 33,
                                // about 13%.
                                this.Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                this.Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 10) {
                                this.Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                this.Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                this.Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                this.Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                this.Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 11) {
                                this.Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                this.Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                this.Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                this.Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                this.Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 12) {
                                this.Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                this.Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                this.Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                this.Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                this.Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                            }
                            else {
                                this.Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                                this.Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            }
                        }
                        break;
                    // EU repeats the US/KR steps on the EU-named elements, with the same colours
                    // for each UI_Platform value.
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.FormosaIIIRGB) ||
                           (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.Strike_Pro_BLKRGB)) {
                            // The EU list is cleared over 104 entries, one more than US/KR. The
                            // same rule holds: the list must be at least that long, or the catch
                            // takes over partway through.
                            for (int i = 0; i < 104; i++) {
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill =
                                    new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke =
                                       new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            selectedKeyIndex = 255;

                            // As in US/KR, the EU M-area button is cleared and the shortcut
                            // labels greyed, so only the scroll area shows as selected.
                            this.Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            this.Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            this.Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            this.Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            this.Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            // This uses the same platform-to-colour table as US/KR. For example,
                            // UI_Platform 11 gives a fill of alpha 33 on RGB 238, 153, 26, and
                            // uses that RGB for the stroke and labels.
                            if ((DataCenter.PlatformInfo.UI_Platform == 3) ||
                                (DataCenter.PlatformInfo.UI_Platform == 4)) {
                                this.Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                this.Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 10) {
                                this.Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                                this.Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                this.Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                this.Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                                this.Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 11) {
                                this.Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                                this.Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                this.Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                this.Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                                this.Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 12) {
                                this.Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                                this.Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                this.Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                this.Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                                this.Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                            }
                            else {
                                this.Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                                this.Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            }
                        }
                        break;
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                        if ((DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.FormosaIIIRGB) ||
                            (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.Strike_Pro_BLKRGB)) {
                            // JP clears 107 keys from its own list, the longest of the three
                            // layouts.
                            for (int i = 0; i < 107; i++) {
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill =
                                    new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke =
                                       new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            selectedKeyIndex = 255;

                            // In JP the shortcuts button itself is cleared, where US/KR and EU
                            // clear their M-area button.
                            this.Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            this.Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            this.Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            this.Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            this.Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            // JP uses a different test from the other layouts. UI_Platform 1, 2,
                            // 5, 6, 7 or 8 give RGB 235, 44, 67, and every other value, including
                            // 3, 4, 10, 11 and 12, gives 126, 87, 197. So platform 10 shows 149,
                            // 59, 59 on US or EU but 126, 87, 197 on JP.
                            if ((DataCenter.PlatformInfo.UI_Platform == 1) ||
                                (DataCenter.PlatformInfo.UI_Platform == 2) ||
                                (DataCenter.PlatformInfo.UI_Platform == 5) ||
                                (DataCenter.PlatformInfo.UI_Platform == 6) ||
                                (DataCenter.PlatformInfo.UI_Platform == 7) ||
                                (DataCenter.PlatformInfo.UI_Platform == 8)) {
                                // The JP scroll-wheel button is reached through
                                // DataCenter._Keyboard_Strike rather than this, while its labels
                                // are reached through this. Both refer to the same control only
                                // when that static reference points at this instance.
                                DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                                DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                                this.Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            }
                            else {
                                DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                this.Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                        }
                        break;
                }
                // SetOthers(false) runs after the switch for every language and keyboard type, but
                // it is skipped when anything above throws.
                this.SetOthers(false);
            }
            catch (System.Exception ex) {
                // Any exception from the steps above is logged with this method's name, taken from
                // reflection, and then swallowed, so the click handler never rethrows. Changes
                // made before the throw are not undone.
                DataCenter._MainWindow.ErrorLogMessagePrint(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

    }
}
