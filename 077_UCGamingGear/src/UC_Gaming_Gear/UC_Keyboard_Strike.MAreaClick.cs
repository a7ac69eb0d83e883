/*
 * Handles a left-button release on the shortcuts radio button of the Strike keyboard panel. It
 * switches the panel to the M-key settings view, clears every per-key and scroll-wheel highlight
 * for the active layout, and draws the shortcuts tab in a color chosen by the UI platform. It then
 * fills the M1, M2 and M3 combo boxes from the device's MacroIndexArray and ButtonData arrays. For
 * app-shortcut slots, it shows the last path segment read from a per-profile file under GearPath.
 * Everything runs inside one try block, so a failure at any step stops the rest of the refresh,
 * logs the error and hides the loading overlay.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_Keyboard_Strike.xaml
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {
        /// <summary>
        /// Rebuilds the M-area view in a fixed order: show the overlay, set visibilities, restyle
        /// the layout-specific keys and tabs, load the three M-slot selections, then call
        /// SetOthers(false) and hide the overlay. The method reads device state through
        /// DataCenter._MainWindow.Device_Keyboard_Strike and writes only to this control's
        /// elements, IsShortcuts, selectedKeyIndex and the M*_AppPath fields.
        /// </summary>
        private void Strike_Pro_RadioButton_MArea_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The loading overlay is shown first and hidden at the end of the try block or in
                // the catch, so it covers the panel while the controls are rebuilt.
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                // The IsShortcuts flag is set before any visual work, so it is already true even
                // if a later step throws and the catch block runs.
                IsShortcuts = true;

                // Only Button_M_Scroll_Default and Button_MSettingSave stay visible among the
                // action buttons, along with the long bottom line. Hidden (not Collapsed) keeps
                // each element's layout space, so the buttons do not shift position when views are
                // swapped.
                Button_Default.Visibility = Visibility.Hidden;
                Button_M_Scroll_Default.Visibility = Visibility.Visible;
                Button_MSettingSave.Visibility = Visibility.Visible;
                Button_MacroSettingSave.Visibility = Visibility.Hidden;
                Button_ScrollSettingSave.Visibility = Visibility.Hidden;
                Button_M_MacroSettingSave.Visibility = Visibility.Hidden;
                Bottom_Line_Long.Visibility = Visibility.Visible;
                Bottom_Line_Short.Visibility = Visibility.Hidden;

                // Macro recording, rename, step and macro module areas are hidden, and
                // Canvas_M_Setting is the only settings canvas left visible; the scroll settings
                // canvas is hidden too.
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                StackPanel_Disable_MacroRename.Visibility = Visibility.Hidden;
                Canvas_Step.Visibility = Visibility.Hidden;
                MacroModule.Visibility = Visibility.Hidden;
                Canvas_M_Setting.Visibility = Visibility.Visible;
                Canvas_Scroll_Setting.Visibility = Visibility.Hidden;


                // Each keyboard layout has its own key list and its own set of named tab controls,
                // so styling branches on the device language. The switch has no default, so any
                // language other than EU, JP, US and KR skips all highlight changes, and only the
                // visibility and combo-box updates apply.
                switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                {
                    // The EU branch styles the Strike_Pro_EU_* and Strike_*_EU_* elements and
                    // clears GK50_RadioButtonList_EU.
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                        // Key outlines and the scroll tab are reset only for the GK50Z and
                        // StrikePro keyboard types. Other types keep their key styling, but still
                        // receive the shortcuts highlight below.
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50Z:
                            case MainWindow.EnumKeyboardType.StrikePro:
                                // Clears the first 104 EU key shapes by giving both fill and
                                // stroke a fully transparent brush (alpha 0x00). The list must
                                // hold at least 104 entries; otherwise the index error falls into
                                // the catch and the rest of the refresh is skipped.
                                for (int i = 0; i < 104; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }
                                // selectedKeyIndex is set to 255 in every layout branch right
                                // after its key shapes are cleared, so the stored selection and
                                // the visible outlines are reset together.
                                selectedKeyIndex = 255;
                                // Draws the scroll tab as unselected: a transparent fill, an
                                // opaque black stroke (FromRgb sets alpha to 0xFF), and the
                                // 0x555E6B grey for its name, line and circle.
                                Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));
                                Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                break;
                            default: break;
                        }

                        // Picks the highlight color from DataCenter.PlatformInfo.UI_Platform.
                        // Values 3 and 4 share one color, 10, 11 and 12 each have their own, and
                        // any other value uses the default.
                        switch (DataCenter.PlatformInfo.UI_Platform)
                        {
                            case 3:
                            case 4:
                                // The shape fill reuses the stroke's RGB at a low alpha (0x1E
                                // here, 0x21 in the other cases), so the area is tinted while its
                                // outline, name, line and circle use the same color at full
                                // opacity.
                                Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                break;
                            case 10:
                                Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                break;
                            case 11:
                                Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                break;
                            case 12:
                                Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                break;
                            // The default case covers every platform value not listed, including 0
                            // and negative numbers, so the shortcuts tab is always given some
                            // highlight color when the language matched.
                            default:
                                Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                                Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                break;
                        }
                        break;

                    // The JP layout uses its own control names
                    // (Strike_Pro_RadioButton_JP_Shortcuts and
                    // Strike_Pro_RadioButton_JP_ScrollWheelSettings) in place of the MArea and
                    // Scroll shapes used by EU and US.
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50Z:
                            case MainWindow.EnumKeyboardType.StrikePro:
                                // The JP list is cleared over 107 entries, compared with 104 for
                                // EU and 103 for US/KR. Each bound must not exceed its list's
                                // length.
                                for (int i = 0; i < 107; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }
                                selectedKeyIndex = 255;
                                // Resets the JP scroll-wheel tab to the same unselected look as
                                // the EU branch: transparent fill, black stroke and 0x555E6B grey
                                // labels.
                                Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));
                                Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                break;
                            default: break;
                        }

                        switch (DataCenter.PlatformInfo.UI_Platform)
                        {
                            case 3:
                            case 4:
                                Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                break;
                            case 10:
                                Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                break;
                            case 11:
                                Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                break;
                            case 12:
                                Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                break;
                            default:
                                Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                                Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                break;
                        }
                        break;

                    // US and KR fall through to one branch, so both languages share
                    // GK50_RadioButtonList_US and the unsuffixed Strike_Scroll_* and
                    // Strike_Shortcuts_* elements.
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR:
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50Z:
                            case MainWindow.EnumKeyboardType.StrikePro:
                                // Clears the first 103 US/KR key shapes to transparent fill and
                                // stroke, as the other layout branches do.
                                for (int i = 0; i < 103; i++)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                    DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                }
                                selectedKeyIndex = 255;
                                Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));
                                Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                                break;
                            default: break;
                        }

                        // Uses the same platform-to-color table as the EU and JP branches, applied
                        // to the unsuffixed shortcuts elements.
                        switch (DataCenter.PlatformInfo.UI_Platform)
                        {
                            case 3:
                            case 4:
                                Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                                Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                                break;
                            case 10:
                                Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                                Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                                break;
                            case 11:
                                Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                                Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                                break;
                            case 12:
                                Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                                Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                                break;
                            default:
                                Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                                Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                                break;
                        }
                        break;
                }

                // Each M slot is decided in priority order. If MacroIndexArray holds the slot's
                // value at its index (29 for M1, 30 for M2, 31 for M3), the combo box gets index 1
                // and ButtonData is not read. For example, MacroIndexArray[29] == 192 selects
                // index 1 even if ButtonData[0] is 196.
                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[29] == 192)
                {
                    ComboBox_M1_Setting.SelectedIndex = 1;
                }
                else
                {
                    // With no macro match, ButtonData[0] decides: 192 selects index 0, 196 selects
                    // index 2 and loads the app name. Any other value leaves ComboBox_M1_Setting
                    // at its previous selection.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[0] == 192)
                    {
                        ComboBox_M1_Setting.SelectedIndex = 0;
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[0] == 196)
                    {
                        // The file name ends with the 1-based profile number, so Profile 0 reads
                        // the file whose name ends in "Appshortcuts1" inside the Strike_ProZero
                        // folder under GearPath. The existence check and the reader build the path
                        // the same way.
                        ComboBox_M1_Setting.SelectedIndex = 2;
                        string tmp_path = "";
                        //確認檔案位址
                        if (File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1).ToString()))
                        {
                            // Only the first line of the file is read. If the file is empty,
                            // ReadLine returns null, the Split below throws, and the catch logs
                            // the error and hides the overlay.
                            using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1).ToString()))
                            {
                                tmp_path = sr.ReadLine();
                                sr.Close();
                            }
                            // The first line holds the app paths for M1, M2 and M3 as
                            // comma-separated fields, and M1 uses field 0. The field is split on
                            // backslashes and the last segment is kept, so "C:\Tools\app.exe,..."
                            // shows as "app.exe". A trailing backslash would leave an empty last
                            // segment.
                            string[] pathSegments = tmp_path.Split(',')[0].Split('\\');
                            // When the file exists, only the text block is updated. M1_AppPath
                            // keeps whatever value it had before this handler ran.
                            TextBlock_M1_APPShortcuts.Text = pathSegments.Last<string>();
                        }
                        else
                        {
                            // With no shortcuts file for this profile, both the stored M1 path and
                            // the displayed text are set to the same fixed label.
                            M1_AppPath = "PELRAVEL Center";
                            TextBlock_M1_APPShortcuts.Text = "PELRAVEL Center";
                        }
                    }
                }

                // M2 follows the same order as M1, with MacroIndexArray[30] == 193 taking priority
                // and selecting index 1.
                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[30] == 193)
                {
                    ComboBox_M2_Setting.SelectedIndex = 1;
                }
                else
                {

                    // ButtonData[1] selects index 0 at 193 and index 2 at 197. Any other value
                    // leaves ComboBox_M2_Setting unchanged.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[1] == 193)
                    {
                        ComboBox_M2_Setting.SelectedIndex = 0;
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[1] == 197)
                    {
                        // M2 reads the same per-profile file as M1; only the comma field it uses
                        // differs.
                        ComboBox_M2_Setting.SelectedIndex = 2;
                        string tmp_path = "";
                        //確認檔案位址
                        if (File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1).ToString()))
                        {
                            using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1).ToString()))
                            {
                                tmp_path = sr.ReadLine();
                                sr.Close();
                            }
                            // M2 takes comma field 1, so the first line must contain at least two
                            // fields. A line with one field throws IndexOutOfRangeException here,
                            // which the catch handles.
                            string[] pathSegments = tmp_path.Split(',')[1].Split('\\');
                            TextBlock_M2_APPShortcuts.Text = pathSegments.Last<string>();
                        }
                        else
                        {
                            // As with M1, the fixed label is stored in M2_AppPath only when the
                            // file is missing.
                            M2_AppPath = "PELRAVEL Center";
                            TextBlock_M2_APPShortcuts.Text = "PELRAVEL Center";
                        }
                    }
                }

                // M3 checks MacroIndexArray[31] == 194 first, which selects index 1.
                if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroIndexArray[31] == 194)
                {
                    ComboBox_M3_Setting.SelectedIndex = 1;
                }
                else
                {
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[2] == 194)
                    {
                        ComboBox_M3_Setting.SelectedIndex = 0;
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike.ButtonData[2] == 198)
                    {
                        // ButtonData[2] selects index 0 at 194 and index 2 at 198, and the app
                        // name is then read from the shared file.
                        ComboBox_M3_Setting.SelectedIndex = 2;
                        string tmp_path = "";
                        //確認檔案位址
                        if (File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1).ToString()))
                        {
                            using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (DataCenter._MainWindow.Device_Keyboard_Strike.Profile + 1).ToString()))
                            {
                                tmp_path = sr.ReadLine();
                                sr.Close();
                            }
                            // M3 takes comma field 2, so the line needs three fields. For example,
                            // "a\x.exe,b\y.exe,c\z.exe" shows "z.exe" for M3.
                            string[] pathSegments = tmp_path.Split(',')[2].Split('\\');
                            TextBlock_M3_APPShortcuts.Text = pathSegments.Last<string>();
                        }
                        else
                        {
                            // Missing file case for M3: both M3_AppPath and the text block get the
                            // fixed label.
                            M3_AppPath = "PELRAVEL Center";
                            TextBlock_M3_APPShortcuts.Text = "PELRAVEL Center";
                        }
                    }
                }
                // SetOthers(false) is called only after all three slots have been loaded, and the
                // overlay is hidden right after it, so an exception inside it also ends in the
                // catch.
                SetOthers(false);
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // The handler's name is passed with the exception for the error log. The overlay
                // is hidden here too, so a failure does not leave the panel covered. Any styling
                // or slot updates made before the failure stay in place.
                DataCenter._MainWindow.ErrorLogMessagePrint("Strike_Pro_RadioButton_MArea_PreviewMouseLeftButtonUp", ex);
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }
        }
    }
}
