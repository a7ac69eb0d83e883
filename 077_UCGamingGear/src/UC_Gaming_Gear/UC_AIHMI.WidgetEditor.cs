/*
 * Drives the widget editor of the AI HMI control. Feature buttons add widget cards to
 * ListBoxItems, and each card's delete button removes its card again. Mode buttons reveal
 * customize slots, color buttons rebuild a swatch row, and the theme apply handler writes registry
 * flags and sends two JSON payloads through C_Client. Adding and deleting are tied together by tag
 * strings: the add handler hides its source button and copies its Tag onto the card's Btn_Delete,
 * and the delete handler uses that tag to re-show the add button and find the card. Edits clear
 * b_Saved, and user_Profile holds the colors and wallpaper choices that the apply step serializes.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_AIHMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_AIHMI : UserControl
    {
        /// <summary>
        /// Only opens the delete confirmation popup; nothing is removed by this handler.
        /// </summary>
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            Grid_Delete_PopView.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Returns the editor to its empty state: no widget cards, the add-function hint shown, and
        /// the twelve add buttons named below visible again, so each feature can be added once
        /// more.
        /// </summary>
        public void Default_Features_UI_Setup()
        {
            ListBoxItems.Items.Clear();
            Grid_AddFunctionHint.Visibility = Visibility.Visible;
            Button_AddFunction_MyFavorite.Visibility = Visibility.Visible;
            Button_AddFunction_HWMonitor.Visibility = Visibility.Visible;
            Button_AddFunction_MediaPlayerControlPanel.Visibility = Visibility.Visible;
            Button_AddFunction_AudioControl.Visibility = Visibility.Visible;
            Button_AddFunction_WeatherForecast.Visibility = Visibility.Visible;
            Button_AddFunction_OSDControl.Visibility = Visibility.Visible;
            Button_AddFunction_UserScenario.Visibility = Visibility.Visible;
            Button_AddFunction_SystemDaignostics.Visibility = Visibility.Visible;
            Button_AddFunction_AIEngine.Visibility = Visibility.Visible;
            Button_AddFunction_MysticLight.Visibility = Visibility.Visible;
            Button_AddFunction_TimeZoneDisplay.Visibility = Visibility.Visible;
            Button_AddFunction_BT_WIFI_Control.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Reveals the next hidden customize mode button and hides the add button once all six
        /// customize slots are showing.
        /// </summary>
        private void Button_Mode_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn_Send = sender as Button;

                // Counts customize buttons up to and including the first collapsed one, so the
                // label number follows panel order. For example, if Customize_1 and Customize_2
                // are visible and Customize_3 is the first collapsed button, the count reaches 3
                // and the revealed button reads the customize string plus " 3".
                int cus_btn_cnt = 0;
                foreach (Button btn in StackPanel_Button_Mode.Children.OfType<Button>())
                {
                    if (btn.Name.Contains("Button_Mode_Customize"))
                        cus_btn_cnt++;

                    if (btn.Visibility == Visibility.Collapsed)
                    {
                        btn.Visibility = Visibility.Visible;
                        btn.Content = ((TryFindResource("T_String_AI_HMI_Customize") as string) + " " + cus_btn_cnt.ToString());
                        // Only one slot is revealed per click.
                        break;
                    } 
                }
                // When all six customize buttons are visible there is nothing left to reveal, so
                // the add button itself is collapsed; otherwise it stays visible.
                if (Button_Mode_Customize_1.Visibility == Visibility.Visible &&
                    Button_Mode_Customize_2.Visibility == Visibility.Visible &&
                    Button_Mode_Customize_3.Visibility == Visibility.Visible &&
                    Button_Mode_Customize_4.Visibility == Visibility.Visible &&
                    Button_Mode_Customize_5.Visibility == Visibility.Visible &&
                    Button_Mode_Customize_6.Visibility == Visibility.Visible)
                    btn_Send.Visibility = Visibility.Collapsed;
                else
                    btn_Send.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                // Logs the file name of the current stack frame, the method name and the full
                // exception through the main window, then returns; the other catch blocks here log
                // the same way.
                DataCenter._MainWindow.WriteLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                return;
            }
        }
        /// <summary>
        /// Only opens the duplicate popup; no copy is made by this handler.
        /// </summary>
        private void Button_Duplicate_Click(object sender, RoutedEventArgs e)
        {
            Grid_Duplicate_PopView.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Creates a widget card for the clicked add-function button and appends it to
        /// ListBoxItems. The button's Tag picks the card type and later lets Btn_Delete_Click undo
        /// the add.
        /// </summary>
        private void Button_AddFunction_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Any added widget marks the layout as unsaved.
                b_Saved = false;
                Button btn_Send = sender as Button;
                // Each non-favorite feature can be added once, so its button hides at once. The
                // favorite button stays visible until five favorite cards exist (see below).
                if (!btn_Send.Tag.ToString().Equals("Favorite"))
                    btn_Send.Visibility = Visibility.Collapsed;
                Grid_AddFunctionHint.Visibility = Visibility.Collapsed;

                // The sender has already been collapsed, so this scan sees the panel as it will
                // look after the add. If no add button remains visible, the no-more-functions hint
                // is shown.
                bool i_Set_NoMoreFunctionHint = true;
                foreach (Button btn in WrapPanel_Button_AddFunction.Children.OfType<Button>())
                {
                    if (btn.Visibility == Visibility.Visible)
                    {
                        i_Set_NoMoreFunctionHint = false;
                        break;
                    }
                        
                }
                if (i_Set_NoMoreFunctionHint)
                    Button_AddFuction_NoMoreFunctionHint.Visibility = Visibility.Visible;
                else
                    Button_AddFuction_NoMoreFunctionHint.Visibility = Visibility.Collapsed;

                switch (btn_Send.Tag.ToString())
                {
                    case "Favorite":

                        // fav_cnt starts at 1 and gains one per existing favorite card. After the
                        // loop it equals the number of favorites once the new card is added.
                        var fav_cnt = 1;
                        // Holds the names still free for a new favorite. Each name already used by
                        // a card's delete tag is removed, and the first remaining one is taken.
                        List<string> fav_templist = new List<string>{ "My Favorite-1", "My Favorite-2", "My Favorite-3", "My Favorite-4", "My Favorite-5" };
                        for (int i = 0; i < ListBoxItems.Items.Count; i++)
                        {
                            if (ListBoxItems.Items[i] is UC_HMI_MainFunc_Favorite)
                            {
                                UC_HMI_MainFunc_Favorite uc_Fav = (ListBoxItems.Items[i] as UC_HMI_MainFunc_Favorite);
                                if (fav_templist.Any(x => x.Contains(uc_Fav.Btn_Delete.Tag.ToString())))
                                    fav_templist.Remove(uc_Fav.Btn_Delete.Tag.ToString());
                                fav_cnt++;
                            }
                        }
                        UC_HMI_MainFunc_Favorite uC_HMI_Favorite = new UC_HMI_MainFunc_Favorite();
                        uC_HMI_Favorite.Margin = new Thickness(0, 0, 0, 16);
                        // The suffix comes from the reserved name. If My Favorite-1 and My
                        // Favorite-3 are in use, the list is left with -2, -4 and -5, so the card
                        // shows the favorite string plus "-2" and its delete tag is My Favorite-2.
                        // The lowest free number is reused after a delete.
                        uC_HMI_Favorite.tb_Feature_DisplayName.Text =
                            TryFindResource("T_String_AI_HMI_Favorite") as string +
                            "-" +
                            fav_templist[0].Split('-')[1];
                        uC_HMI_Favorite.Btn_Delete.Tag = fav_templist[0];
                        // The card's delete and move handles are wired to this control's handlers;
                        // Btn_Delete_Click depends on the tag set just above.
                        uC_HMI_Favorite.Btn_Delete.Click += Btn_Delete_Click;
                        uC_HMI_Favorite.Btn_Move.PreviewMouseLeftButtonDown += Control_MouseLeftButtonDown;
                        ListBoxItems.Items.Add(uC_HMI_Favorite);
                        // With four existing favorites fav_cnt is 5; the fifth card has just been
                        // added, so the favorite button is hidden.
                        if (fav_cnt >= 5)
                            btn_Send.Visibility = Visibility.Collapsed;
                        break;
                    case "HardwareMonitor":
                        // The hardware monitor card is also kept in func_HW, and Btn_Delete_Click
                        // sets that field back to null.
                        func_HW = new UC_HMI_MainFunc_HWMonitor();
                        func_HW.Margin = new Thickness(0, 0, 0, 16);
                        func_HW.tb_Feature_DisplayName.Text = btn_Send.Content.ToString();
                        func_HW.Btn_Delete.Tag = btn_Send.Tag;
                        func_HW.Btn_Delete.Click += Btn_Delete_Click;
                        func_HW.Btn_Move.PreviewMouseLeftButtonDown += Control_MouseLeftButtonDown;
                        ListBoxItems.Items.Add(func_HW);
                        break;
                    case "Weather":
                        UC_HMI_MainFunc_Weather weather_func = new UC_HMI_MainFunc_Weather();
                        weather_func.Margin = new Thickness(0, 0, 0, 16);
                        weather_func.tb_Feature_DisplayName.Text = btn_Send.Content.ToString();
                        weather_func.Btn_Delete.Tag = btn_Send.Tag;
                        weather_func.Btn_Delete.Click += Btn_Delete_Click;
                        weather_func.Btn_Move.PreviewMouseLeftButtonDown += Control_MouseLeftButtonDown;
                        ListBoxItems.Items.Add(weather_func);
                        break;
                    case "TimeZone":
                        UC_HMI_MainFunc_TimeZone time_zone = new UC_HMI_MainFunc_TimeZone();
                        time_zone.Margin = new Thickness(0, 0, 0, 16);
                        time_zone.tb_Feature_DisplayName.Text = btn_Send.Content.ToString();
                        time_zone.Btn_Delete.Tag = btn_Send.Tag;
                        time_zone.Btn_Delete.Click += Btn_Delete_Click;
                        time_zone.Btn_Move.PreviewMouseLeftButtonDown += Control_MouseLeftButtonDown;
                        ListBoxItems.Items.Add(time_zone);
                        break;
                    // Every other tag gets the generic card, with the button's content as its
                    // title and the button's Tag as its delete tag.
                    default:
                        UC_HMI_MainFunc uC_HMI_MainFunc = new UC_HMI_MainFunc();
                        uC_HMI_MainFunc.Margin = new Thickness(0, 0, 0, 16);
                        uC_HMI_MainFunc.tb_Feature_DisplayName.Text = btn_Send.Content.ToString();
                        uC_HMI_MainFunc.Btn_Delete.Tag = btn_Send.Tag;
                        uC_HMI_MainFunc.Btn_Delete.Click += Btn_Delete_Click;
                        uC_HMI_MainFunc.Btn_Move.PreviewMouseLeftButtonDown += Control_MouseLeftButtonDown;
                        ListBoxItems.Items.Add(uC_HMI_MainFunc);
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                return;
            }
        }
        /// <summary>
        /// Pressing a card's move handle enables dragging on _customDragSource. The handler is
        /// attached to PreviewMouseLeftButtonDown, so it runs in the tunneling phase before the
        /// handle's own mouse handling.
        /// </summary>
        private void Control_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _customDragSource.EnableDrag();
        }
        /// <summary>
        /// Reverses Button_AddFunction_Click: the tag on the pressed delete button re-shows the add
        /// button it came from and identifies the card to remove.
        /// </summary>
        private void Btn_Delete_Click(object sender, RoutedEventArgs e)
        {
            b_Saved = false;
            Button btn_Send = sender as Button;
            string tag_name = btn_Send.Tag.ToString();
            switch (tag_name)
            {
                // All five favorite names re-show the single favorite button, since one free name
                // is enough to add a favorite again.
                case "My Favorite-1":
                case "My Favorite-2":
                case "My Favorite-3":
                case "My Favorite-4":
                case "My Favorite-5":
                    Button_AddFunction_MyFavorite.Visibility = Visibility.Visible;
                    break;
                case "HardwareMonitor":
                    Button_AddFunction_HWMonitor.Visibility = Visibility.Visible;
                    // Drops the stored hardware monitor card reference along with the card.
                    func_HW = null;
                    break;
                case "MediaPlayer":
                    Button_AddFunction_MediaPlayerControlPanel.Visibility = Visibility.Visible;
                    break;
                case "AudioControl":
                    Button_AddFunction_AudioControl.Visibility = Visibility.Visible;
                    break;
                case "Weather":
                    Button_AddFunction_WeatherForecast.Visibility = Visibility.Visible;
                    break;
                case "OSDControl":
                    Button_AddFunction_OSDControl.Visibility = Visibility.Visible;
                    break;
                case "UserScenario":
                    Button_AddFunction_UserScenario.Visibility = Visibility.Visible;
                    break;
                case "SystemDiagnosis":
                    Button_AddFunction_SystemDaignostics.Visibility = Visibility.Visible;
                    break;
                case "AIEngine":
                    Button_AddFunction_AIEngine.Visibility = Visibility.Visible;
                    break;
                case "MysticLight":
                    Button_AddFunction_MysticLight.Visibility = Visibility.Visible;
                    break;
                case "TimeZone":
                    Button_AddFunction_TimeZoneDisplay.Visibility = Visibility.Visible;
                    break;
                case "BTWiFi":
                    Button_AddFunction_BT_WIFI_Control.Visibility = Visibility.Visible;
                    break;
            }
            // Checks the five card types the add handler creates and removes only the first card
            // whose delete tag equals the pressed one, unsubscribing its delete handler first.
            // Favorites need this exact match because each card carries a distinct name. A tag
            // that matches no card leaves the list unchanged.
            for (int i = 0; i < ListBoxItems.Items.Count; i++)
            {
                if (ListBoxItems.Items[i] is UC_HMI_MainFunc)
                {
                    UC_HMI_MainFunc _Func = ListBoxItems.Items[i] as UC_HMI_MainFunc;
                    if (_Func.Btn_Delete.Tag.ToString().Equals(btn_Send.Tag.ToString()))
                    {
                        _Func.Btn_Delete.Click -= Btn_Delete_Click;
                        ListBoxItems.Items.RemoveAt(i);
                        break;
                    }
                }
                else if (ListBoxItems.Items[i] is UC_HMI_MainFunc_HWMonitor)
                {
                    UC_HMI_MainFunc_HWMonitor _Func = ListBoxItems.Items[i] as UC_HMI_MainFunc_HWMonitor;
                    if (_Func.Btn_Delete.Tag.ToString().Equals(btn_Send.Tag.ToString()))
                    {
                        _Func.Btn_Delete.Click -= Btn_Delete_Click;
                        ListBoxItems.Items.RemoveAt(i);
                        break;
                    }
                }
                else if (ListBoxItems.Items[i] is UC_HMI_MainFunc_Weather)
                {
                    UC_HMI_MainFunc_Weather _Func = ListBoxItems.Items[i] as UC_HMI_MainFunc_Weather;
                    if (_Func.Btn_Delete.Tag.ToString().Equals(btn_Send.Tag.ToString()))
                    {
                        _Func.Btn_Delete.Click -= Btn_Delete_Click;
                        ListBoxItems.Items.RemoveAt(i);
                        break;
                    }
                }
                else if (ListBoxItems.Items[i] is UC_HMI_MainFunc_Favorite)
                {
                    UC_HMI_MainFunc_Favorite _Func = ListBoxItems.Items[i] as UC_HMI_MainFunc_Favorite;
                    if (_Func.Btn_Delete.Tag.ToString().Equals(btn_Send.Tag.ToString()))
                    {
                        _Func.Btn_Delete.Click -= Btn_Delete_Click;
                        ListBoxItems.Items.RemoveAt(i);
                        break;
                    }
                }
                else if (ListBoxItems.Items[i] is UC_HMI_MainFunc_TimeZone)
                {
                    UC_HMI_MainFunc_TimeZone _Func = ListBoxItems.Items[i] as UC_HMI_MainFunc_TimeZone;
                    if (_Func.Btn_Delete.Tag.ToString().Equals(btn_Send.Tag.ToString()))
                    {
                        _Func.Btn_Delete.Click -= Btn_Delete_Click;
                        ListBoxItems.Items.RemoveAt(i);
                        break;
                    }
                }
            }
            // An empty list brings back the add hint. Otherwise the no-more-functions hint is
            // hidden, because a deleted card has just made an add button available again.
            if (ListBoxItems.Items.Count == 0)
                Grid_AddFunctionHint.Visibility = Visibility.Visible;
            else
                Button_AddFuction_NoMoreFunctionHint.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Stores the chosen floating icon size index in the registry, waits, then posts a ReSize
        /// request through the SendForExe value.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Set_Reg_int("FloatingIcon_Size", ComboBox_ActionsSelector.SelectedIndex.ToString());

                // SpinUntil with a predicate that is always false returns only after the timeout,
                // so this is a fixed 10 ms pause between the two registry writes.
                SpinWait.SpinUntil(() => false, 10);

                Set_Reg_String("SendForExe", "ReSize");
            }
            catch (Exception ex)
            {
                // On failure the size value falls back to index 0 before the error is logged.
                Set_Reg_int("FloatingIcon_Size", "0");

                DataCenter._MainWindow.WriteLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                return;
            }
        }
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Moves whichever application window is currently active by dragging from the top
            // thumb.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }
        /// <summary>
        /// Selects one of four color targets, highlights its button, and rebuilds the swatch row
        /// from that target's list of preset colors.
        /// </summary>
        private void Btn_Color_Change_Click(object sender, RoutedEventArgs e)
        {
            // As the second switch reads it, i_Current_ColorPanel 0 is BG_Color_Main, 1 is
            // Main_Color, 2 is Primary_Color and 3 is Secondary_Color. A sender with any other
            // name leaves the previous panel selected.
            switch ((sender as Button).Name)
            {
                case "Btn_Widget_BG":
                    i_Current_ColorPanel = 0;
                    Btn_Widget_BG.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel_Sel") as Style;
                    Btn_Primary_Content.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Secondary_Content.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Secondary_Tertiary.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    break;
                case "Btn_Primary_Content":
                    i_Current_ColorPanel = 1;
                    Btn_Widget_BG.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Primary_Content.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel_Sel") as Style;
                    Btn_Secondary_Content.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Secondary_Tertiary.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;

                    break;
                case "Btn_Secondary_Content":
                    i_Current_ColorPanel = 2;
                    Btn_Widget_BG.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Primary_Content.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Secondary_Content.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel_Sel") as Style;
                    Btn_Secondary_Tertiary.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    break;
                case "Btn_Secondary_Tertiary":
                    i_Current_ColorPanel = 3;
                    Btn_Widget_BG.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Primary_Content.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Secondary_Content.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel") as Style;
                    Btn_Secondary_Tertiary.Style = TryFindResource("Style_Btn_Wallpaper_Color_Panel_Sel") as Style;
                    break;
            }
            // The old swatches are discarded each time, so the row always reflects the selected
            // target's list.
            Sp_Color_Selector.Children.Clear();
            switch (i_Current_ColorPanel)
            {
                case 0: //main bg
                    var c_BG = user_Profile.BG_Color_Main;
                    // A nine-character value is #AARRGGBB. The thumb brush swaps its alpha for FF,
                    // so #80123456 becomes #FF123456, while the slider value below still gets the
                    // original alpha.
                    if (user_Profile.BG_Color_Main.Length == 9)
                        c_BG = "#FF" + user_Profile.BG_Color_Main.Remove(0, 3);

                    Resources["Color_Wallpaper_Color_Value_BG_Thumb"] = ToSolidColorBrush(c_BG);
                    Resources["Color_Slider_Value"] = (Color)ColorConverter.ConvertFromString(user_Profile.BG_Color_Main);
                    for (int i = 0; i < user_Profile.Temp_BG_Color.Count; i++)
                    {
                        var btn_ = new Button();
                        btn_.Style = TryFindResource("Style_Btn_Wallpaper_Color_Selector") as Style;
                        btn_.Background = ToSolidColorBrush(user_Profile.Temp_BG_Color[i]);
                        btn_.Click += Btn_Change_Color;
                        // The first swatch has no left margin, and each later one is spaced 37
                        // units from the previous one.
                        if (i > 0)
                            btn_.Margin = new Thickness(37, 0, 0, 0);
                        // The brush's text form is compared with the stored color string, so the
                        // stored value must match it exactly, including case and alpha. The
                        // matching swatch is passed to Btn_Change_Color with null event args to
                        // select it.
                        if (btn_.Background.ToString().Equals(user_Profile.BG_Color_Main))
                        {
                            Btn_Change_Color(btn_, null);
                        }
                        Sp_Color_Selector.Children.Add(btn_);
                    }

                    break;
                case 1:
                    // Cases 1 to 3 follow the same steps with Main_Color, Primary_Color and
                    // Secondary_Color and their Temp_ lists, without the alpha adjustment used for
                    // the background thumb.
                    Resources["Color_Wallpaper_Color_Value_BG_Thumb"] = ToSolidColorBrush(user_Profile.Main_Color);
                    Resources["Color_Slider_Value"] = (Color)ColorConverter.ConvertFromString(user_Profile.Main_Color);
                    for (int i = 0; i < user_Profile.Temp_Main_Color.Count; i++)
                    {
                        var btn_ = new Button();
                        btn_.Style = TryFindResource("Style_Btn_Wallpaper_Color_Selector") as Style;
                        btn_.Background = ToSolidColorBrush(user_Profile.Temp_Main_Color[i]);
                        btn_.Click += Btn_Change_Color;
                        if (i > 0)
                            btn_.Margin = new Thickness(37, 0, 0, 0);
                        if (btn_.Background.ToString().Equals(user_Profile.Main_Color))
                        {
                            Btn_Change_Color(btn_, null);
                        }
                        Sp_Color_Selector.Children.Add(btn_);
                    }

                    break;
                case 2:
                    Resources["Color_Wallpaper_Color_Value_BG_Thumb"] = ToSolidColorBrush(user_Profile.Primary_Color);
                    Resources["Color_Slider_Value"] = (Color)ColorConverter.ConvertFromString(user_Profile.Primary_Color);
                    for (int i = 0; i < user_Profile.Temp_Primary_Color.Count; i++)
                    {
                        var btn_ = new Button();
                        btn_.Style = TryFindResource("Style_Btn_Wallpaper_Color_Selector") as Style;
                        btn_.Background = ToSolidColorBrush(user_Profile.Temp_Primary_Color[i]);
                        btn_.Click += Btn_Change_Color;
                        if (i > 0)
                            btn_.Margin = new Thickness(37, 0, 0, 0);
                        if (btn_.Background.ToString().Equals(user_Profile.Primary_Color))
                        {
                            Btn_Change_Color(btn_, null);
                        }
                        Sp_Color_Selector.Children.Add(btn_);
                    }

                    break;
                case 3:
                    Resources["Color_Wallpaper_Color_Value_BG_Thumb"] = ToSolidColorBrush(user_Profile.Secondary_Color);
                    Resources["Color_Slider_Value"] = (Color)ColorConverter.ConvertFromString(user_Profile.Secondary_Color);
                    for (int i = 0; i < user_Profile.Temp_Secondary_Color.Count; i++)
                    {
                        var btn_ = new Button();
                        btn_.Style = TryFindResource("Style_Btn_Wallpaper_Color_Selector") as Style;
                        btn_.Background = ToSolidColorBrush(user_Profile.Temp_Secondary_Color[i]);
                        btn_.Click += Btn_Change_Color;
                        if (i > 0)
                            btn_.Margin = new Thickness(37, 0, 0, 0);
                        if (btn_.Background.ToString().Equals(user_Profile.Secondary_Color))
                        {
                            Btn_Change_Color(btn_, null);
                        }
                        Sp_Color_Selector.Children.Add(btn_);
                    }

                    break;
            }
        }
        /// <summary>
        /// Applies the chosen wallpaper or theme. It records the wallpaper list, updates
        /// user_Profile and the registry flags, deletes themes queued in DeleteTheme, and sends
        /// both the wallpaper profile and the main profile through C_Client.
        /// </summary>
        private void Button_ThemeSetup_Apply_Click(object sender, RoutedEventArgs e)
        {
            b_Saved = false;
            WallpaperProfile _WProfile = new WallpaperProfile();
            _WProfile.WP_Profile = new List<WallpaperBackground>();
            Grid_PopWindow_IfGotoGamingMode.Visibility = Visibility.Collapsed;

            #region Reset_All

            // Each wallpaper button is written to _WProfile with IsSelected 0 and then swapped for
            // a Border placeholder at the same index. The child count stays constant, so the index
            // keeps walking the panel correctly.
            for (int i = 0; i < WP_WallpaperData.Children.Count; i++)
            {
                if (WP_WallpaperData.Children[i] is UC_HMI_WallpaperBtn)
                {
                    UC_HMI_WallpaperBtn UC_D = WP_WallpaperData.Children[i] as UC_HMI_WallpaperBtn;
                    if (UC_D.IsSelected)
                    {

                        // The selected wallpaper becomes the profile wallpaper only when
                        // Personalize is checked; EX_Theme 0 marks a plain wallpaper.
                        if (Rbtn_Personalize.IsChecked.GetValueOrDefault())
                        {
                            user_Profile.WallPaperPath = UC_D.SourcePath;
                            user_Profile.EX_Theme = 0;
                            Set_Reg_int("EX_Theme", "0");
                        }
                    }

                    WallpaperBackground _WBG = new WallpaperBackground();
                    _WBG.IsSelected = 0;
                    // Editable buttons count as user uploads, so IsCanEdit is stored as
                    // IsUserUpload 1.
                    _WBG.IsUserUpload = UC_D.IsCanEdit ? 1 : 0;
                    _WBG.IsVideo = UC_D.IsVideo ? 1 : 0;
                    _WBG.SourcePath = UC_D.SourcePath;
                    _WProfile.WP_Profile.Add(_WBG);

                    Border B_D = new Border();
                    B_D.Style = TryFindResource("Vision_Default_Wallpaper") as Style;

                    WP_WallpaperData.Children.Remove(WP_WallpaperData.Children[i]);
                    WP_WallpaperData.Children.Insert(i, B_D);
                }

            }
            // Theme buttons stay in place. The first selected one, when Themes is checked, sets
            // EX_Theme 1 and the theme name in the profile and registry, then ends the scan.
            for (int i = 0; i < WP_ThemesData.Children.Count; i++)
            {
                if (WP_ThemesData.Children[i] is UC_HMI_WallpaperBtn)
                {
                    UC_HMI_WallpaperBtn UC_D = WP_ThemesData.Children[i] as UC_HMI_WallpaperBtn;
                    if (UC_D.IsSelected)
                    {
                        if (Rbtn_Themes.IsChecked.GetValueOrDefault())
                        {
                            user_Profile.WallPaperPath = UC_D.SourcePath;
                            user_Profile.EX_Theme = 1;
                            user_Profile.ThemeName = UC_D.ThemeName;
                            Set_Reg_int("EX_Theme", "1");
                            Set_Reg_String("ThemeName", UC_D.ThemeName);
                            break;
                        }
                    }
                }

            }

            #region Delete procedual  
            // Each queued theme name has its registry subtree deleted under the Themes key.
            if (DeleteTheme != null)
            {
                foreach (string str in DeleteTheme)
                {
                    C_Registry.DeleteSubKeyTree("Component\\Gaming Gear\\MEG_VisionX\\Themes", str);
                }
            }

            // Both previews are emptied after the panels are reset.
            media_Preview.Source = null;
            image_Preview.Source = null;
            #endregion

            #endregion


            // The dynamic wallpaper and sound effect check boxes are stored as 1 or 0; an unset
            // check box counts as 0.
            if (CheckBox_Dynamic.IsChecked.GetValueOrDefault())
            {
                Set_Reg_int("Wallpaper_Dynamic", "1");
            }
            else
            {
                Set_Reg_int("Wallpaper_Dynamic", "0");
            }

            if (CheckBox_SoundEffect.IsChecked.GetValueOrDefault())
            {
             
                Set_Reg_int("SoundEffect", "1");
              

            }
            else
            {
                Set_Reg_int("SoundEffect", "0");
            }
            #region CS_CloudAPI set flag
            string jsonString = EX_JSON.JSONSerializer<WallpaperProfile>(_WProfile);
            Byte[] CMD_Set = Encoding.UTF8.GetBytes(jsonString);
            // Array.Resize keeps existing elements, so the first two bytes of the command array
            // stay as they are and the JSON fills the rest. For example, a 100-byte JSON string
            // gives a 102-byte command with the JSON at indexes 2 to 101.
            Array.Resize(ref DataCenter.CMD_Set_WallpaperProfile, 2 + CMD_Set.Length);
            Array.Copy(CMD_Set, 0, DataCenter.CMD_Set_WallpaperProfile, 2, CMD_Set.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_WallpaperProfile);

            // A fixed 100 ms pause separates the two sends, because the predicate is always false.
            SpinWait.SpinUntil(() => false, 100);
            jsonString = EX_JSON.JSONSerializer<ProfileViewModel>(user_Profile);
            // The main profile payload is the profile name twice, separated by |, followed by the
            // serialized user_Profile, e.g. Name|Name|{...}; it uses the same two-byte offset as
            // the wallpaper command.
            CMD_Set = Encoding.UTF8.GetBytes(user_Profile.ProfileName + "|" + user_Profile.ProfileName + "|" + jsonString);
            Array.Resize(ref DataCenter.CMD_Set_MainProfile, 2 + CMD_Set.Length);
            Array.Copy(CMD_Set, 0, DataCenter.CMD_Set_MainProfile, 2, CMD_Set.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_MainProfile);
            SpinWait.SpinUntil(() => false, 10);
            #endregion

            // Re-enables the theme setup button and requests a garbage collection after the
            // wallpaper controls and previews have been replaced.
            Button_ThemeSetup.IsEnabled = true;
            GC.Collect();
        }
        /// <summary>
        /// Places a user-uploaded wallpaper tile in place of the first Border in WP_WallpaperData;
        /// i_Video 1 marks a video.
        /// </summary>
        public void AddWallpaper(string FilePath, int i_Video)
        {
            // The insert index is one past the count of non-editable wallpaper buttons, so with
            // three such buttons the new tile goes in at index 4.
            int i_ = 1;
            foreach (var item in WP_WallpaperData.Children)
            {
                if (item is UC_HMI_WallpaperBtn)
                {
                    if (!(item as UC_HMI_WallpaperBtn).IsCanEdit)
                    {
                        i_++;
                    }
                }
            }
            // At sixteen children, the last child is dropped and a fresh Border is appended. The
            // panel keeps sixteen entries, and the search below always finds a Border.
            if (WP_WallpaperData.Children.Count == 16)
            {
                WP_WallpaperData.Children.RemoveAt(15);
                WP_WallpaperData.Children.Add(new Border());
            }
            for (int i = 0; i < WP_WallpaperData.Children.Count; i++)
            {
                if (WP_WallpaperData.Children[i] is Border)
                {
                    // The new tile starts editable and unselected; IsVideo is true only when
                    // i_Video is 1.
                    UC_HMI_WallpaperBtn UC_D = new UC_HMI_WallpaperBtn() { SourcePath = FilePath, IsVideo = i_Video == 1 ? true : false, IsCanEdit = true, IsSelected = false };
                    UC_D.Margin = new Thickness(50, 37, 0, 0);
                    if (i_Video == 1)
                    {
                        // For a video, the UI thread is blocked for five seconds before
                        // SetupSource, since SpinUntil with a false predicate waits out the whole
                        // timeout.
                        SpinWait.SpinUntil(() => false, 5000);
                    }
                    UC_D.SetupSource();
                    // Wallpaper and theme tiles share the WallpaperBtn group, so checking one
                    // radio button unchecks the others in that group.
                    UC_D._RBtn.GroupName = "WallpaperBtn";
                    // IsSelected was set false above, so this branch depends on what SetupSource
                    // leaves in it. A selected tile is shown in the matching preview and its radio
                    // button is checked.
                    if (UC_D.IsSelected)
                    {
                        if (UC_D.IsVideo)
                        {
                            media_Preview.Source = new Uri((UC_D as UC_HMI_WallpaperBtn).SourcePath);
                        }
                        else
                        {
                            image_Preview.Source = LoadImageToMemory(UC_D.SourcePath);
                        }

                        UC_D._RBtn.IsChecked = true;
                    }
                    UC_D._RBtn.Checked += WallpaperRBtn_Checked;
                    UC_D.MouseRightButtonUp += WallpaperBtn_MouseRightButtonUp;

                    // The Border found at index i is removed and the tile is inserted at i_, not
                    // at i; the loop then stops after placing one tile.
                    WP_WallpaperData.Children.Remove(WP_WallpaperData.Children[i]);
                    WP_WallpaperData.Children.Insert(i_, UC_D);

                    break;
                }
            }
        }
        /// <summary>
        /// Appends a theme tile to WP_ThemesData. Themes are always treated as editable videos,
        /// with a separate preview image in ImgPath.
        /// </summary>
        public void AddWallpaperTheme(string FilePath,string imgPath,string themeName)
        {

            UC_HMI_WallpaperBtn UC_D = new UC_HMI_WallpaperBtn() { SourcePath = FilePath, ImgPath=imgPath,ThemeName=themeName,IsVideo = true, IsCanEdit = true, IsSelected = false };
            UC_D.Margin = new Thickness(70, 0, 0, 0);
            UC_D.SetupSource();
            UC_D._RBtn.GroupName = "WallpaperBtn";
            // A selected theme fills both previews: the video from SourcePath and the still image
            // from ImgPath.
            if (UC_D.IsSelected)
            {
                media_Preview.Source = new Uri((UC_D as UC_HMI_WallpaperBtn).SourcePath);
                image_Preview.Source = LoadImageToMemory(UC_D.ImgPath);
                UC_D._RBtn.IsChecked = true;
            }
            // Theme tiles use their own checked and right-click handlers, separate from those of
            // wallpaper tiles.
            UC_D._RBtn.Checked += WP_ThemesRBtn_Checked;
            UC_D.MouseRightButtonUp += WP_ThemesBtn_MouseRightButtonUp;
            WP_ThemesData.Children.Add(UC_D);
        }
    }
}
