/*
 * Drives the hover and back-navigation visuals of the Strike keyboard's shortcut area for three
 * layouts, chosen by Device_Keyboard_Strike.Language. The enter handler paints the area's shape
 * and its name, line and circle elements in a colour picked from
 * DataCenter.PlatformInfo.UI_Platform. The leave handler restores a transparent shape and the
 * 0x55,0x5E,0x6B label colour, but only while IsShortcuts is false, so a selected area keeps its
 * highlight. The back button returns from the macro settings page to the shortcut settings page.
 * It first compares the HookHandle macro string lists with their temporary copies and, if unsaved
 * changes remain, shows an apply prompt and stays put. Each handler catches every exception and
 * passes it to ErrorLogMessagePrint under its own name.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using RawInput_dll;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Windows.Storage;
using System.Web;
using UC_Gaming_Gear;
using Windows.Storage.Search;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {
        #region Strike 鍵鼠模組快捷功能
        //滑鼠移入時變更State 
        private void Strike_Pro_RadioButton_MArea_MouseEnter(Object sender, MouseEventArgs e)
        {
            // Any exception thrown while brushes are swapped is logged below and not rethrown, so
            // brushes already set before the failure stay in place.
            try
            {
                // Only US, EU and JP have cases; any other Language value matches no case and
                // leaves every brush as it was. Each case touches only that layout's elements, so
                // the other layouts' shapes keep their state.
                switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                {
                    // US: five elements get new brushes: the area shape's Fill and Stroke, plus
                    // the name's Foreground and the line's and circle's Background, all in one RGB
                    // chosen by platform.
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                        // Platforms 0x03 and 0x04 share one colour and use alpha 0x1E (30 of 255,
                        // about 12% opacity) for the fill. The 0x0A, 0x0B and 0x0C branches and
                        // the fallback use alpha 0x21 (33 of 255, about 13%).
                        if (DataCenter.PlatformInfo.UI_Platform == 0x03 || DataCenter.PlatformInfo.UI_Platform == 0x04)
                        {
                            // Fill uses the same RGB as Stroke but a low alpha, so the shape is
                            // only tinted while its border and the labels show the colour at full
                            // opacity.
                            Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                            Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 0x0A)
                        {
                            Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                            Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                            Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                            Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                            Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                        }
                        else if(DataCenter.PlatformInfo.UI_Platform == 0x0B)
                        {
                            Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                            Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                            Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                            Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                            Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 0x0C)
                        {
                            Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                            Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                            Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                            Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                            Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                        }
                        else
                        {
                            // Any UI_Platform not listed above, including 0x01, 0x02 and 0x05 to
                            // 0x08, takes 0xEB,0x2C,0x43 here; the back button paints the selected
                            // area in this same colour on every platform.
                            Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                            Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        }
                        break;
                    // EU repeats the US platform choice value for value, only on the EU-named
                    // elements, so a colour change for one platform has to be made in both cases
                    // to keep them matching.
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                        if (DataCenter.PlatformInfo.UI_Platform == 0x03 || DataCenter.PlatformInfo.UI_Platform == 0x04)
                        {
                            // The EU branch recolours the EU MArea shape and the
                            // Strike_Shortcuts_EU_* elements, the same ones the leave handler
                            // and the back button colour.
                            Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                            Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 0x0A)
                        {
                            Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0x95, 0x3B, 0x3B));
                            Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                            Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                            Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                            Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 0x0B)
                        {
                            Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEE, 0x99, 0x1A));
                            Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                            Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                            Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                            Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 0x0C)
                        {
                            Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xE8, 0x51, 0x97));
                            Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                            Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                            Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                            Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                        }
                        else
                        {
                            Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                            Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        }
                        break;
                    // JP tests the platform the other way round. The six listed values get
                    // 0xEB,0x2C,0x43, and every other value, including 0x03, 0x04 and 0x0A to
                    // 0x0C, gets 0x7E,0x57,0xC5 with alpha 0x1E. Example: UI_Platform 0x0A paints
                    // 0x95,0x3B,0x3B on US and EU but 0x7E,0x57,0xC5 on JP.
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                        if (DataCenter.PlatformInfo.UI_Platform == 0x01 || DataCenter.PlatformInfo.UI_Platform == 0x02 ||
                            DataCenter.PlatformInfo.UI_Platform == 0x05 || DataCenter.PlatformInfo.UI_Platform == 0x06 ||
                            DataCenter.PlatformInfo.UI_Platform == 0x07 || DataCenter.PlatformInfo.UI_Platform == 0x08)
                        {
                            // JP uses its own shape, Strike_Pro_RadioButton_JP_Shortcuts, in place
                            // of an MArea shape; the leave handler and the back button target the
                            // same shape.
                            Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                            Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                            Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        }
                        else
                        {
                            Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                            Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                            Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                        }
                        break;
                }
            }
            catch (Exception fe)
            {
                // The handler's own name is passed as the first argument, so the log shows which
                // handler failed.
                DataCenter._MainWindow.ErrorLogMessagePrint("Strike_Pro_RadioButton_MArea_MouseEnter", fe);
            }
        }

        //滑鼠離開時變更State 
        private void Strike_Pro_RadioButton_MArea_MouseLeave(Object sender, MouseEventArgs e)
        {
            // As in the enter handler, a failure here is only logged, and any brushes changed
            // before it stay changed.
            try
            {
                // IsShortcuts is read but not set in these handlers. While it is true the leave is
                // ignored, so the highlight from the enter handler or the back button stays. While
                // it is false, leaving always clears the highlight, whatever colour UI_Platform
                // gave it.
                if (IsShortcuts == false)
                {
                    // A Language value other than US, EU or JP matches no case and changes
                    // nothing.
                    switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                    {
                        case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                            // Alpha 0 in both brushes makes the shape fully transparent, so only
                            // what lies beneath it shows. The three labels return to
                            // 0x55,0x5E,0x6B on every platform.
                            Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            break;
                        case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                            // The EU reset targets Strike_Pro_EU_RadioButton_MArea and the EU
                            // label elements, the same ones the back button and the enter handler
                            // highlight.
                            Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            break;
                        case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                            // JP clears the same five elements that the JP branch of the enter
                            // handler colours.
                            Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0x55, 0x5E, 0x6B));
                            break;
                    }
                    
                }
            }
            catch (Exception fe)
            {
                // The log entry carries this handler's name.
                DataCenter._MainWindow.ErrorLogMessagePrint("Strike_Pro_RadioButton_MArea_MouseLeave", fe);
            }
        }
        //從Macro設定頁回到Shortcuts
        private void Button_M_MacroSetting_Back_Click(Object sender, RoutedEventArgs e)
        {
            // A failure anywhere below is logged, and any visibility changes already made stay, so
            // the page can be left half switched.
            try
            {
                #region 詢問是否套用介面判斷項目
                // blocalSave starts true and turns false on the first difference found: a
                // different Count, or the first index whose elements compare unequal with !=.
                // Example: two lists of three items that differ at index 1 stop the loop at i = 1.
                bool blocalSave = true;
                // Count is checked first, so the loop runs only when both lists are the same
                // length and never indexes past the end of the Temp list.
                if (HookHandle.Keyboard_myStringLists.Count != HookHandle.Keyboard_myStringLists_Temp.Count)
                {
                    blocalSave = false;
                }
                else
                {
                    // The comparison is positional: the same items in a different order count as a
                    // difference.
                    for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i++)
                    {
                        if (HookHandle.Keyboard_myStringLists[i] != HookHandle.Keyboard_myStringLists_Temp[i])
                        {
                            blocalSave = false;
                            break;
                        }
                    }
                }
                // Equal lists only ever set Keyboard_bSaved to true; differing lists leave the
                // flag untouched. A flag that is already true therefore lets the page close even
                // when the lists differ.
                if (blocalSave == true)
                {
                    HookHandle.Keyboard_bSaved = true;
                }
                #endregion

                // While the flag is still false, the apply prompt is shown and the method returns
                // before any page change, so the user stays on the macro page.
                if (HookHandle.Keyboard_bSaved == false)
                {
                    // TryFindResource returns null when the key is not found, and the as cast
                    // gives null for a resource that is not a string; in either case Text receives
                    // null.
                    DataCenter._MainWindow._content.Text = TryFindResource("StringCheckApply") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    return;
                }

                // From here on, the macro page is hidden and the shortcut page is shown again.
                FromShortcutstoMacro = false;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                Button_M_MacroSetting_Back.Visibility = Visibility.Hidden;
                MacroModule.ComboBox_MacroSwitch.Visibility = Visibility.Visible;
                MacroModule.CheckBox_RenameMacro.Visibility = Visibility.Visible;
                // SelectedIndex is zero-based and MacroNumber one-based: index 0 gives macro 1 and
                // index 2 gives macro 3. With no selection, SelectedIndex is -1 and MacroNumber
                // becomes 0.
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroNumber = MacroModule.ComboBox_MacroSwitch.SelectedIndex + 1;
                SetMacrocomboboxPlace(1);
                // MacroKeyIndexPreTest is reset to 0xFF every time this path leaves the macro
                // page.
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexPreTest = 0xFF;
                Canvas_Step.Background = new SolidColorBrush(Colors.Transparent);
                Button_MacroSettingSave.Visibility = Visibility.Hidden;
                Button_Default.Visibility = Visibility.Hidden;
                // Bottom_Line_Long is shown here and Bottom_Line_Short hidden a few lines below,
                // swapping the bottom line along with the page.
                Bottom_Line_Long.Visibility = Visibility.Visible;
                Button_ScrollSettingSave.Visibility = Visibility.Hidden;
                // Canvas_M_Setting, Button_MSettingSave and Button_M_Scroll_Default become
                // visible, while the macro page's save buttons, Canvas_Step and MacroModule are
                // hidden.
                Canvas_M_Setting.Visibility = Visibility.Visible;
                Button_MSettingSave.Visibility = Visibility.Visible;
                Button_M_Scroll_Default.Visibility = Visibility.Visible;
                Button_M_MacroSettingSave.Visibility = Visibility.Hidden;
                Bottom_Line_Short.Visibility = Visibility.Hidden;
                Canvas_Step.Visibility = Visibility.Hidden;
                // MacroModule is hidden only after its ComboBox_MacroSwitch has been read for
                // MacroNumber above, and that ComboBox was set visible again for the next time the
                // module opens.
                MacroModule.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                StackPanel_Disable_MacroRename.Visibility = Visibility.Hidden;
                _border_Macro.Visibility = Visibility.Hidden;

                //不論哪個地區都需設定
                switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                {
                    // Each layout first clears its M1, M2 and M3 shapes to transparent and then
                    // draws the shortcut area as selected, so after returning only the shortcut
                    // area stands out.
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.US:
                        Strike_Pro_RadioButton_M1.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_M1.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_M2.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_M2.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_M3.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_M3.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        // Unlike the enter handler, this colour does not depend on UI_Platform.
                        // Every platform gets 0xEB,0x2C,0x43 with alpha 0x21, so on a platform
                        // such as 0x03 the selected colour differs from the hover colour.
                        Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                        Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        break;
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU:
                        // EU clears its own M1 to M3 shapes, the Strike_Pro_EU_ ones, not the US
                        // shapes.
                        Strike_Pro_EU_RadioButton_M1.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_EU_RadioButton_M1.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_EU_RadioButton_M2.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_EU_RadioButton_M2.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_EU_RadioButton_M3.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_EU_RadioButton_M3.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        // On EU the selected state is drawn on the MArea shape with the EU label
                        // elements, matching what the leave handler clears.
                        Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                        Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        break;
                    case Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP:
                        // JP clears Strike_Pro_RadioButton_JP_M1 to M3 before marking its shortcut
                        // shape.
                        Strike_Pro_RadioButton_JP_M1.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_JP_M1.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_JP_M2.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_JP_M2.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_JP_M3.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        Strike_Pro_RadioButton_JP_M3.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                        // JP marks the same JP_Shortcuts shape and labels that its enter and leave
                        // branches use, with the same colour that the six listed platforms get on
                        // hover.
                        Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0x21, 0xEB, 0x2C, 0x43));
                        Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                        break;

                }
            }
            catch (Exception fe)
            {
                // The log entry names this handler, so a failure during the page switch can be
                // told apart from hover failures.
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_M_MacroSetting_Back_Click", fe);
            }
        }
        #endregion
    }
}
