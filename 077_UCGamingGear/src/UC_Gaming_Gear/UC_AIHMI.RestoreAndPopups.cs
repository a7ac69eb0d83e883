/*
 * Runs the popups and editing actions of the AI HMI panel. It restores a mode's default module
 * layout, replays a pending mode choice, opens location settings, resets and deletes wallpapers
 * and themes, manages favorite-app panels, picks a free custom profile name, checks special days,
 * and turns GIF files into frame delays or PNG frames. Restore reads a default profile file into
 * user_Profile and rebuilds ListBoxItems in Show_Module order. For each module it adds one control
 * and collapses the matching add button. Each module's Btn_Delete.Tag copies the add button's Tag,
 * so a delete can map a module back to its button. The methods share class state: b_Saved,
 * user_Profile, str_LastSelectItem, TempDelete_Wallpaper and DeleteTheme.
 */
using UC_Coreliquid;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CS_CommonAPI;
using System.Windows.Media.Imaging;
using static CS_CommonAPI.C_File;
using static CS_CommonAPI.EX_JSON;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Net.Sockets;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_AIHMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_AIHMI : UserControl
    {
        /// <summary>
        /// Confirms the restore popup by reloading the default profile of the currently checked
        /// built-in mode and rebuilding the module list from it. Any other checked mode leaves the
        /// mode name empty, so the method stops after the default UI setup.
        /// </summary>
        private void Btn_Pop_Restore_OK_Click(object sender, RoutedEventArgs e)
        {
            Grid_Restore_PopView.Visibility = Visibility.Collapsed;
            // Marks the panel as holding unsaved changes, because the restored layout has not been
            // written to the user's own profile yet.
            b_Saved = false;

            // Starts as a fresh Button with an empty Name, so if no mode button is checked, the
            // switch below matches no case.
            Button select_Mode = new Button();

            // A mode button counts as selected when its Tag reads "Checked". If several are tagged
            // that way, the last one in the StackPanel wins.
            foreach (Button btn in StackPanel_Button_Mode.Children.OfType<Button>())
            {
                if (btn.Tag.ToString().Equals("Checked"))
                {
                    select_Mode = btn;
                }
            }

            // Resets the feature area before the rebuild, so the modules added below come only
            // from the default profile.
            Default_Features_UI_Setup();

            string str_ModeName = string.Empty;

            // Maps the four built-in mode buttons to the base names of their default files. For
            // example, Button_Mode_Working maps to "Working.txt" in the Default_Profile folder.
            switch (select_Mode.Name)
            {
                case "Button_Mode_Gaming":
                    str_ModeName = "Gaming";
                    break;
                case "Button_Mode_Working":
                    str_ModeName = "Working";
                    break;
                case "Button_Mode_Meeting":
                    str_ModeName = "Meeting";
                    break;
                case "Button_Mode_Entertainment":
                    str_ModeName = "Entertainment";
                    break;
            }

            if (!string.IsNullOrEmpty(str_ModeName))
            {
                string _Default_Data = GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Default_Profile\" + str_ModeName + ".txt");
                // An empty file leaves user_Profile unchanged, and that earlier value is then used
                // for the rebuild below.
                if (_Default_Data != "")
                {
                    user_Profile = JSONDeSerializer<ProfileViewModel>(_Default_Data);
                }

                if (user_Profile != null)
                {
                    // Counts the favorite panels the profile creates, to decide later whether the
                    // add-favorite button stays available.
                    int i_FavCount = 0;
                    // Show_Module sets both which modules appear and their order, because each
                    // case appends its control to the end of ListBoxItems.
                    user_Profile.Show_Module.ForEach(x =>
                    {
                        switch (x)
                        {
                            case "TimeZone":
                                {
                                    // Hides the add button for a single-instance module so it
                                    // cannot be added twice while the module is shown.
                                    Button_AddFunction_TimeZoneDisplay.Visibility = Visibility.Collapsed;
                                    UC_HMI_MainFunc_TimeZone function_TimeZoneDisplay = new UC_HMI_MainFunc_TimeZone();
                                    // The 16-unit bottom margin spaces each module control from
                                    // the next one in the list. Every module below uses the same
                                    // margin.
                                    function_TimeZoneDisplay.Margin = new Thickness(0, 0, 0, 16);
                                    function_TimeZoneDisplay.tb_Feature_DisplayName.Text = Button_AddFunction_TimeZoneDisplay.Content.ToString();
                                    // Copies the add button's Tag onto the delete button, so the
                                    // delete handler can tell which add button to show again.
                                    function_TimeZoneDisplay.Btn_Delete.Tag = Button_AddFunction_TimeZoneDisplay.Tag;
                                    function_TimeZoneDisplay.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                    // Drag-to-reorder starts from the module's move handle through
                                    // the shared Control_MouseLeftButtonDown handler.
                                    function_TimeZoneDisplay.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                    ListBoxItems.Items.Add(function_TimeZoneDisplay);
                                }
                                break;
                            case "HardwareMonitor":
                                {
                                    Button_AddFunction_HWMonitor.Visibility = Visibility.Collapsed;
                                    UC_HMI_MainFunc_HWMonitor function_HardwardMonitor = new UC_HMI_MainFunc_HWMonitor();
                                    function_HardwardMonitor.Margin = new Thickness(0, 0, 0, 16);
                                    function_HardwardMonitor.tb_Feature_DisplayName.Text = Button_AddFunction_HWMonitor.Content.ToString();
                                    function_HardwardMonitor.Btn_Delete.Tag = Button_AddFunction_HWMonitor.Tag;
                                    function_HardwardMonitor.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                    function_HardwardMonitor.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                    ListBoxItems.Items.Add(function_HardwardMonitor);

                                    // Clears every sensor checkbox first, so only the names listed
                                    // in user_Profile.HardwardMonitor end up checked.
                                    function_HardwardMonitor.CB_CPU_Temp.IsChecked = false;
                                    function_HardwardMonitor.CB_CPU_Usage.IsChecked = false;
                                    function_HardwardMonitor.CB_GPU_Freq.IsChecked = false;
                                    function_HardwardMonitor.CB_GPU_Temp.IsChecked = false;
                                    function_HardwardMonitor.CB_GPU_Usage.IsChecked = false;
                                    function_HardwardMonitor.CB_NPU_Freq.IsChecked = false;
                                    function_HardwardMonitor.CB_NPU_Usage.IsChecked = false;
                                    function_HardwardMonitor.CB_CPU_Fan.IsChecked = false;
                                    function_HardwardMonitor.CB_PUMP_Fan.IsChecked = false;
                                    function_HardwardMonitor.CB_GPU_Fan.IsChecked = false;
                                    function_HardwardMonitor.CB_SystemFan_1.IsChecked = false;
                                    function_HardwardMonitor.CB_SystemFan_2.IsChecked = false;
                                    function_HardwardMonitor.CB_SystemFan_3.IsChecked = false;
                                    function_HardwardMonitor.CB_Memory_Usage.IsChecked = false;
                                    function_HardwardMonitor.CB_FPS.IsChecked = false;

                                    // Each name in the profile's HardwardMonitor list checks one
                                    // sensor box. Names that match no case are ignored, and
                                    // repeated names just check the same box again.
                                    for (var i = 0; i < user_Profile.HardwardMonitor.Count; i++)
                                    {
                                        string str_Check_HardwardMonitor = user_Profile.HardwardMonitor[i];
                                        switch (str_Check_HardwardMonitor)
                                        {
                                            case "CPU_Freq":
                                                function_HardwardMonitor.CB_CPU_Freq.IsChecked = true;
                                                break;
                                            case "CPU_Temp":
                                                function_HardwardMonitor.CB_CPU_Temp.IsChecked = true;
                                                break;
                                            case "CPU_Usage":
                                                function_HardwardMonitor.CB_CPU_Usage.IsChecked = true;
                                                break;
                                            case "GPU_Freq":
                                                function_HardwardMonitor.CB_GPU_Freq.IsChecked = true;
                                                break;
                                            case "GPU_Temp":
                                                function_HardwardMonitor.CB_GPU_Temp.IsChecked = true;
                                                break;
                                            case "GPU_Usage":
                                                function_HardwardMonitor.CB_GPU_Usage.IsChecked = true;
                                                break;
                                            case "NPU_Freq":
                                                function_HardwardMonitor.CB_NPU_Freq.IsChecked = true;
                                                break;
                                            case "NPU_Usage":
                                                function_HardwardMonitor.CB_NPU_Usage.IsChecked = true;
                                                break;
                                            case "CPU_Fan":
                                                function_HardwardMonitor.CB_CPU_Fan.IsChecked = true;
                                                break;
                                            case "PUMP_Fan":
                                                function_HardwardMonitor.CB_PUMP_Fan.IsChecked = true;
                                                break;
                                            case "GPU_Fan":
                                                function_HardwardMonitor.CB_GPU_Fan.IsChecked = true;
                                                break;
                                            case "SystemFan_1":
                                                function_HardwardMonitor.CB_SystemFan_1.IsChecked = true;
                                                break;
                                            case "SystemFan_2":
                                                function_HardwardMonitor.CB_SystemFan_2.IsChecked = true;
                                                break;
                                            case "SystemFan_3":
                                                function_HardwardMonitor.CB_SystemFan_3.IsChecked = true;
                                                break;
                                            case "Memory_Usage":
                                                function_HardwardMonitor.CB_Memory_Usage.IsChecked = true;
                                                break;
                                            case "FPS":
                                                function_HardwardMonitor.CB_FPS.IsChecked = true;
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "My Favorite-1":
                                {
                                    // The five favorite slots have no add button to hide. Each
                                    // slot is built directly, with a fixed tag "My Favorite-N"
                                    // that Delete_FavoriteApp uses to find the panel.
                                    UC_HMI_MainFunc_Favorite function_myFavorite = new UC_HMI_MainFunc_Favorite();
                                    function_myFavorite.Margin = new Thickness(0, 0, 0, 16);
                                    // The title is the localized favorite string from resources
                                    // with the slot number appended, for example "-1" for the
                                    // first slot.
                                    function_myFavorite.tb_Feature_DisplayName.Text = (TryFindResource("T_String_AI_HMI_Favorite") as string) + "-1";
                                    function_myFavorite.Btn_Delete.Tag = "My Favorite-1";
                                    function_myFavorite.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                    function_myFavorite.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                    ListBoxItems.Items.Add(function_myFavorite);

                                    // A slot with no saved app list still gets an empty favorite
                                    // panel. Otherwise each saved app is added as a shortcut in
                                    // list order.
                                    if (user_Profile.Favorite_1 != null)
                                    {
                                        user_Profile.Favorite_1.ForEach(app =>
                                        {
                                            function_myFavorite.Add_AppShorcut(app);
                                        });
                                    }
                                    // Counted whether or not the slot had apps, because what is
                                    // limited is the number of favorite panels.
                                    i_FavCount++;
                                }
                                break;
                            case "My Favorite-2":
                                {
                                    UC_HMI_MainFunc_Favorite function_myFavorite = new UC_HMI_MainFunc_Favorite();
                                    function_myFavorite.Margin = new Thickness(0, 0, 0, 16);
                                    function_myFavorite.tb_Feature_DisplayName.Text = (TryFindResource("T_String_AI_HMI_Favorite") as string) + "-2";
                                    function_myFavorite.Btn_Delete.Tag = "My Favorite-2";
                                    function_myFavorite.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                    function_myFavorite.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                    ListBoxItems.Items.Add(function_myFavorite);
                                    if (user_Profile.Favorite_2 != null)
                                    {
                                        user_Profile.Favorite_2.ForEach(app =>
                                        {
                                            function_myFavorite.Add_AppShorcut(app);
                                        });
                                    }
                                    i_FavCount++;
                                }
                                break;
                            case "My Favorite-3":
                                {
                                    UC_HMI_MainFunc_Favorite function_myFavorite = new UC_HMI_MainFunc_Favorite();
                                    function_myFavorite.Margin = new Thickness(0, 0, 0, 16);
                                    function_myFavorite.tb_Feature_DisplayName.Text = (TryFindResource("T_String_AI_HMI_Favorite") as string) + "-3";
                                    function_myFavorite.Btn_Delete.Tag = "My Favorite-3";
                                    function_myFavorite.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                    function_myFavorite.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                    ListBoxItems.Items.Add(function_myFavorite);
                                    if (user_Profile.Favorite_3 != null)
                                    {
                                        user_Profile.Favorite_3.ForEach(app =>
                                        {
                                            function_myFavorite.Add_AppShorcut(app);
                                        });
                                    }
                                    i_FavCount++;
                                }
                                break;
                            case "My Favorite-4":
                                {
                                    UC_HMI_MainFunc_Favorite function_myFavorite = new UC_HMI_MainFunc_Favorite();
                                    function_myFavorite.Margin = new Thickness(0, 0, 0, 16);
                                    function_myFavorite.tb_Feature_DisplayName.Text = (TryFindResource("T_String_AI_HMI_Favorite") as string) + "-4";
                                    function_myFavorite.Btn_Delete.Tag = "My Favorite-4";
                                    function_myFavorite.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                    function_myFavorite.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                    ListBoxItems.Items.Add(function_myFavorite);
                                    if (user_Profile.Favorite_4 != null)
                                    {
                                        user_Profile.Favorite_4.ForEach(app =>
                                        {
                                            function_myFavorite.Add_AppShorcut(app);
                                        });
                                    }
                                    i_FavCount++;
                                }
                                break;
                            case "My Favorite-5":
                                {
                                    UC_HMI_MainFunc_Favorite function_myFavorite = new UC_HMI_MainFunc_Favorite();
                                    function_myFavorite.Margin = new Thickness(0, 0, 0, 16);
                                    function_myFavorite.tb_Feature_DisplayName.Text = (TryFindResource("T_String_AI_HMI_Favorite") as string) + "-5";
                                    function_myFavorite.Btn_Delete.Tag = "My Favorite-5";
                                    function_myFavorite.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                    function_myFavorite.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                    ListBoxItems.Items.Add(function_myFavorite);
                                    if (user_Profile.Favorite_5 != null)
                                    {
                                        user_Profile.Favorite_5.ForEach(app =>
                                        {
                                            function_myFavorite.Add_AppShorcut(app);
                                        });
                                    }
                                    i_FavCount++;
                                }
                                break;
                            case "Weather":
                                {
                                    Button_AddFunction_WeatherForecast.Visibility = Visibility.Collapsed;
                                    UC_HMI_MainFunc_Weather function_WeatherForecast = new UC_HMI_MainFunc_Weather();
                                    function_WeatherForecast.Margin = new Thickness(0, 0, 0, 16);
                                    function_WeatherForecast.tb_Feature_DisplayName.Text = Button_AddFunction_WeatherForecast.Content.ToString();
                                    function_WeatherForecast.Btn_Delete.Tag = Button_AddFunction_WeatherForecast.Tag;
                                    function_WeatherForecast.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                    function_WeatherForecast.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                    ListBoxItems.Items.Add(function_WeatherForecast);
                                }
                                break;
                            // These generic modules share one control type. Each is matched to its
                            // add button in WrapPanel_Button_AddFunction by Tag equal to the
                            // module name.
                            case "AIEngine":
                            case "SystemDiagnosis":
                            case "UserScenario":
                            case "AudioControl":
                            case "OSDControl":
                            case "MediaPlayer":
                            case "MysticLight":
                            case "BTWiFi":
                                {
                                    for (var i = 0; i < WrapPanel_Button_AddFunction.Children.Count; i++)
                                    {
                                        if (WrapPanel_Button_AddFunction.Children[i] is Button)
                                        {
                                            Button btn = (WrapPanel_Button_AddFunction.Children[i] as Button);
                                            // Only a still-visible add button is used. A repeated
                                            // module name therefore finds its button already
                                            // collapsed and adds nothing. The break stops at the
                                            // first match.
                                            if (btn.Tag.ToString().Equals(x) && btn.Visibility == Visibility.Visible)
                                            {
                                                btn.Visibility = Visibility.Collapsed;
                                                UC_HMI_MainFunc func = new UC_HMI_MainFunc();
                                                func.Margin = new Thickness(0, 0, 0, 16);
                                                func.tb_Feature_DisplayName.Text = btn.Content.ToString();
                                                func.Btn_Delete.Tag = btn.Tag;
                                                func.Btn_Delete.Click += new RoutedEventHandler(Btn_Delete_Click);
                                                func.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                ListBoxItems.Items.Add(func);
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    });

                    // All five favorite slots give a count of 5, which is above 4, so the
                    // add-favorite button is hidden. With 3 slots it stays visible.
                    if (i_FavCount > 4)
                    {
                        Button_AddFunction_MyFavorite.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Button_AddFunction_MyFavorite.Visibility = Visibility.Visible;
                    }

                    // The "add a function" hint shows only when the rebuilt list is empty.
                    if (ListBoxItems.Items.Count > 0)
                    {
                        Grid_AddFunctionHint.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Grid_AddFunctionHint.Visibility = Visibility.Visible;
                    }

                    // Hides the no-more-functions hint after a restore whatever the module count.
                    Button_AddFuction_NoMoreFunctionHint.Visibility = Visibility.Collapsed;

                    // Passes the same profile to the EZ mode setup, so the simple view matches the
                    // rebuilt advanced list.
                    Add_EZ_Mode_Module(user_Profile);
                }
            }
        }

        /// <summary>
        /// Dismisses the unsaved-changes popup and keeps the current selection and edits.
        /// </summary>
        private void Btn_Pop_NoSaved_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_NoSaved_PopView.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Discards unsaved edits and replays the selection the user made before the popup
        /// appeared. str_LastSelectItem holds that control's name.
        /// </summary>
        private void Btn_Pop_NoSaved_OK_Click(object sender, RoutedEventArgs e)
        {
            Grid_NoSaved_PopView.Visibility = Visibility.Collapsed;
            // Set before the replay, so the replayed mode or view handler runs with b_Saved
            // already true.
            b_Saved = true;
            // Each mode button name maps to its own button and calls Button_Mode_Click with null
            // event args. A name that matches no case does nothing.
            switch (str_LastSelectItem)
            {
                case "Button_Mode_Gaming":
                    Button_Mode_Click(Button_Mode_Gaming, null);
                    break;
                case "Button_Mode_Working":
                    Button_Mode_Click(Button_Mode_Working, null);
                    break;
                case "Button_Mode_Meeting":
                    Button_Mode_Click(Button_Mode_Meeting, null);
                    break;
                case "Button_Mode_Entertainment":
                    Button_Mode_Click(Button_Mode_Entertainment, null);
                    break;
                case "Button_Mode_Customize_1":
                    Button_Mode_Click(Button_Mode_Customize_1, null);
                    break;
                case "Button_Mode_Customize_2":
                    Button_Mode_Click(Button_Mode_Customize_2, null);
                    break;
                case "Button_Mode_Customize_3":
                    Button_Mode_Click(Button_Mode_Customize_3, null);
                    break;
                case "Button_Mode_Customize_4":
                    Button_Mode_Click(Button_Mode_Customize_4, null);
                    break;
                case "Button_Mode_Customize_5":
                    Button_Mode_Click(Button_Mode_Customize_5, null);
                    break;
                case "Button_Mode_Customize_6":
                    Button_Mode_Click(Button_Mode_Customize_6, null);
                    break;
                // For the two view radio buttons, the replay also checks the button and swaps
                // which setup area is visible: the advanced panel for Rbtn_Adv_Mode, the EZ border
                // for Rbtn_ez_Mode.
                case "Rbtn_Adv_Mode":
                    {
                        Rbtn_Mode_Click(Rbtn_Adv_Mode, null);
                        Rbtn_Adv_Mode.IsChecked = true;
                        SP_AdvancedMode.Visibility = Visibility.Visible;
                        Bor_EZ_Mode_Setup.Visibility = Visibility.Collapsed;
                    }
                    break;
                case "Rbtn_ez_Mode":
                    {
                        Rbtn_Mode_Click(Rbtn_ez_Mode, null);
                        Rbtn_ez_Mode.IsChecked = true;
                        SP_AdvancedMode.Visibility = Visibility.Collapsed;
                        Bor_EZ_Mode_Setup.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        /// <summary>
        /// Dismisses the location popup without opening system settings.
        /// </summary>
        private void Btn_Pop_Location_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_Location_PopView.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Opens the Windows location privacy page through the ms-settings URI, then closes the
        /// popup.
        /// </summary>
        private void Btn_Pop_Location_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // UseShellExecute lets the shell resolve the ms-settings: URI scheme rather than
                // treating it as a file to run.
                Process.Start(new ProcessStartInfo("ms-settings:privacy-location") { UseShellExecute = true });
            }
            catch { }

            // Runs even if the launch threw, because the empty catch swallows any failure to start
            // the settings page.
            Grid_Location_PopView.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Closes theme setup. It swaps every wallpaper button for a default placeholder, drops the
        /// preview media, and re-enables the theme setup button.
        /// </summary>
        public void Btn_Close_ThemeSetup_Click(object sender, RoutedEventArgs e)
        {
            Grid_PopWindow_IfGotoGamingMode.Visibility = Visibility.Collapsed;
            // The placeholder is inserted at the same index it replaces, so the panel keeps its
            // child count and slot order.
            for (var i = 0; i < WP_WallpaperData.Children.Count; i++)
            {
                if (WP_WallpaperData.Children[i] is UC_HMI_WallpaperBtn)
                {
                    Border btn = new Border();
                    btn.Style = TryFindResource("Vision_Default_Wallpaper") as Style;
                    WP_WallpaperData.Children.Remove(WP_WallpaperData.Children[i]);
                    WP_WallpaperData.Children.Insert(i, btn);
                }
            }
            // Clearing both preview sources drops the references to the previewed image and video.
            media_Preview.Source = null;
            image_Preview.Source = null;
            Button_ThemeSetup.IsEnabled = true;
            // Asks for a garbage collection after the wallpaper controls and previews are
            // released.
            GC.Collect();
        }
        /// <summary>
        /// Shows the location popup. Public, so code outside this control can raise it.
        /// </summary>
        public void OpenLocationPopWindow()
        {
            Grid_Location_PopView.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Opens the confirmation popup. The restore happens only in Btn_Pop_Restore_OK_Click.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            Grid_Restore_PopView.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Removes the wallpaper or theme held in TempDelete_Wallpaper from the panel that matches
        /// the Themes radio button.
        /// </summary>
        private void Btn_Delete_Wallpaper_Click(object sender, RoutedEventArgs e)
        {
            Grid_Delete_Wallpaper_Selection.Visibility = Visibility.Collapsed;
            // A null TempDelete_Wallpaper means no item is pending deletion, so the method only
            // hides the selection popup.
            if (TempDelete_Wallpaper != null)
            {
                if (Rbtn_Themes.IsChecked.GetValueOrDefault())
                {
                    for (var i = 0; i < WP_ThemesData.Children.Count; i++)
                    {
                        if (WP_ThemesData.Children[i] is UC_HMI_WallpaperBtn)
                        {
                            UC_HMI_WallpaperBtn btn = (WP_ThemesData.Children[i] as UC_HMI_WallpaperBtn);
                            // When the item being deleted is the selected one, selection moves to
                            // the entry at index 1, the first candidate after index 0.
                            if (i == 1 && TempDelete_Wallpaper.IsSelected)
                            {
                                btn._RBtn.IsChecked = true;
                            }

                            if (btn == TempDelete_Wallpaper)
                            {

                                // Records the theme name in DeleteTheme before removing the
                                // control, so the deletion is remembered after the control itself
                                // is gone.
                                DeleteTheme.Add(btn.ThemeName);
                                WP_ThemesData.Children.Remove(WP_ThemesData.Children[i]);
                            }
                        }
                    }

                    // A count of 1 means only the index-0 child is left, so no themes remain.
                    // Selection falls back to a wallpaper, the themes check grid is shown, and
                    // Apply is disabled.
                    if (WP_ThemesData.Children.Count == 1)
                    {
                        (WP_WallpaperData.Children[1] as UC_HMI_WallpaperBtn)._RBtn.IsChecked = true;
                        Grid_Themes_Check.Visibility = Visibility.Visible;
                        Grid_Themes_Setting.Visibility = Visibility.Collapsed;
                        Button_ThemeSetup_Apply.IsEnabled = false;
                    }
                }
                else
                {
                    // Wallpaper mode works like theme mode, except nothing is added to
                    // DeleteTheme.
                    for (var i = 0; i < WP_WallpaperData.Children.Count; i++)
                    {
                        if (WP_WallpaperData.Children[i] is UC_HMI_WallpaperBtn)
                        {
                            UC_HMI_WallpaperBtn btn = (WP_WallpaperData.Children[i] as UC_HMI_WallpaperBtn);

                            if (i == 1 && TempDelete_Wallpaper.IsSelected)
                            {
                                btn._RBtn.IsChecked = true;
                            }

                            if (btn == TempDelete_Wallpaper)
                            {
                                // The removed wallpaper is replaced by a default placeholder
                                // Border added at the end, keeping the panel's child count.
                                WP_WallpaperData.Children.Remove(WP_WallpaperData.Children[i]);
                                Border style = new Border();
                                style.Style = TryFindResource("Vision_Default_Wallpaper") as Style;
                                WP_WallpaperData.Children.Add(style);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A mouse-up on the selection overlay closes it without deleting anything.
        /// </summary>
        private void Grid_DeleteWallpaperSelection_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Grid_Delete_Wallpaper_Selection.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Once preview media has opened, this pauses it unless the Dynamic checkbox is checked, so
        /// the static setting shows a still frame.
        /// </summary>
        private void Media_Preview_MediaOpened(object sender, RoutedEventArgs e)
        {
            // A null Source means the preview was cleared, so there is nothing to pause.
            if (media_Preview.Source == null)
            {
                return;
            }

            if (CheckBox_Dynamic.IsChecked == false)
            {
                media_Preview.LoadedBehavior = System.Windows.Controls.MediaState.Pause;
            }
        }

        /// <summary>
        /// Returns the first name from the localized customize prefix plus " 1" through " 6" that
        /// has no .txt file in the UserProfile folder, or an empty string when all six exist.
        /// </summary>
        public string Get_NeverUseProfileName()
        {
            string str_TEMP = string.Empty;
            // Directory.GetFiles returns full paths built from the given folder, so each candidate
            // is built as a full path with the same prefix for the exact string match.
            string[] arr_ProfileFiles = Directory.GetFiles(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile");


            // Checked in order, for example: if files for suffix 1 and 2 exist and 3 does not, the
            // result is the prefix plus " 3".
            if (!arr_ProfileFiles.Contains(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + TryFindResource("T_String_AI_HMI_Customize")?.ToString() + " 1" + @".txt"))
            {
                str_TEMP = (TryFindResource("T_String_AI_HMI_Customize") as string) + " 1";
            }
            else if (!arr_ProfileFiles.Contains(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + TryFindResource("T_String_AI_HMI_Customize")?.ToString() + " 2" + @".txt"))
            {
                str_TEMP = (TryFindResource("T_String_AI_HMI_Customize") as string) + " 2";
            }
            else if (!arr_ProfileFiles.Contains(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + TryFindResource("T_String_AI_HMI_Customize")?.ToString() + " 3" + @".txt"))
            {
                str_TEMP = (TryFindResource("T_String_AI_HMI_Customize") as string) + " 3";
            }
            else if (!arr_ProfileFiles.Contains(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + TryFindResource("T_String_AI_HMI_Customize")?.ToString() + " 4" + @".txt"))
            {
                str_TEMP = (TryFindResource("T_String_AI_HMI_Customize") as string) + " 4";
            }
            else if (!arr_ProfileFiles.Contains(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + TryFindResource("T_String_AI_HMI_Customize")?.ToString() + " 5" + @".txt"))
            {
                str_TEMP = (TryFindResource("T_String_AI_HMI_Customize") as string) + " 5";
            }
            else if (!arr_ProfileFiles.Contains(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + TryFindResource("T_String_AI_HMI_Customize")?.ToString() + " 6" + @".txt"))
            {
                str_TEMP = (TryFindResource("T_String_AI_HMI_Customize") as string) + " 6";
            }

            return str_TEMP;
        }

        /// <summary>
        /// Returns true on any of a fixed set of month-day strings, or when today matches a
        /// birthday stored in the registry. Read failures count as false.
        /// </summary>
        private bool CheckFestivalDay()
        {
            string dateStringFromMD;
            // MMdd formats today as four digits, month then day, which is the format both the
            // fixed list and the birthday value are compared in.
            dateStringFromMD = DateTime.Now.ToString(@"MMdd");

            if (dateStringFromMD.Contains("0214") || dateStringFromMD.Contains("0401") || dateStringFromMD.Contains("0801") || dateStringFromMD.Contains("1031") || dateStringFromMD.Contains("1224") || dateStringFromMD.Contains("1225") || dateStringFromMD.Contains("1231"))
            {
                return true;
            }
            else
            {
                // An empty or missing registry value skips the birthday check and falls through to
                // false.
                string str_Birthday_Data = C_Registry.GetKeyValue(@"Component\My Device\", "Birthday");
                if (!string.IsNullOrEmpty(str_Birthday_Data))
                {
                    try
                    {
                        // Drops the first four characters and removes hyphens. A value shaped like
                        // "YYYY-MM-DD" becomes "-MM-DD" and then "MMDD", ready for comparison.
                        str_Birthday_Data = str_Birthday_Data.Remove(0, 4).Replace("-", "");
                        if (dateStringFromMD.Equals(str_Birthday_Data))
                        {
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as a value shorter than four characters making Remove
                        // throw, is logged with the source file and method name, and the method
                        // returns false.
                        DataCenter._MainWindow.WriteLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the overlay mask on every favorite panel in the list to the given visibility. Other
        /// module types are skipped.
        /// </summary>
        public void OnOff_FavoriteMask(Visibility vis)
        {
            foreach (var ac in ListBoxItems.Items)
            {
                if (ac is UC_HMI_MainFunc_Favorite)
                {
                    (ac as UC_HMI_MainFunc_Favorite).Grid_Mask.Visibility = vis;
                }
            }
        }

        /// <summary>
        /// Hides the per-app delete confirmation on every app in every favorite panel, so no delete
        /// prompt stays open.
        /// </summary>
        public void Collapsed_DeleteBtn()
        {
            foreach (var ac in ListBoxItems.Items)
            {
                if (ac is UC_HMI_MainFunc_Favorite)
                {
                    foreach (var ac_IN in (ac as UC_HMI_MainFunc_Favorite).ListBoxItems.Items)
                    {
                        if (ac_IN is UC_HMI_FavoriteApp)
                        {
                            (ac_IN as UC_HMI_FavoriteApp).Grid_Delete_Selection.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes one app from one favorite panel. The panel is matched by its Btn_Delete.Tag ("My
        /// Favorite-N") and the app by its shortcut path.
        /// </summary>
        public void Delete_FavoriteApp(string str_DeleteBtnName, string str_DeleteAppPath)
        {
            foreach (var ac in ListBoxItems.Items)
            {
                if (ac is UC_HMI_MainFunc_Favorite)
                {
                    UC_HMI_MainFunc_Favorite func_Favorite = ac as UC_HMI_MainFunc_Favorite;
                    //Remove function
                    if (func_Favorite.Btn_Delete.Tag.ToString().Equals(str_DeleteBtnName))
                    {
                        foreach (var ac_IN in func_Favorite.ListBoxItems.Items)
                        {
                            if (ac_IN is UC_HMI_FavoriteApp)
                            {
                                UC_HMI_FavoriteApp fav_app = ac_IN as UC_HMI_FavoriteApp;
                                // Path matching is exact and case-sensitive, so a path that
                                // differs only in letter case is not removed.
                                if (fav_app.str_ShortCut_Path.Equals(str_DeleteAppPath))
                                {
                                    // Only the first matching app is removed. The break leaves the
                                    // inner loop at once, so the collection is not enumerated
                                    // again after it changes.
                                    func_Favorite.ListBoxItems.Items.Remove(fav_app);
                                    // Called after the removal so the panel can offer its add
                                    // control again now that it holds one fewer app.
                                    func_Favorite.Show_AddBtn();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns each GIF frame's delay in milliseconds, in frame order, read through
        /// ImageMethods. A decoder that is not a GifBitmapDecoder yields an empty list.
        /// </summary>
        public List<int> GetGifMetadataDelay(string GifFilePath)
        {
            GifFile pgf;
            var BitmapDecoder = ImageMethods.GetDecoder(GifFilePath, out pgf);
            var gifDecoder = BitmapDecoder as GifBitmapDecoder;
            List<int> lst_Delay_Data = new List<int>();
            if (gifDecoder != null)
            {
                // count is the frame index passed to GetFrameMetadata, kept in step with the
                // foreach over Frames.
                int count = 0;
                foreach (BitmapFrame frame in gifDecoder.Frames)
                {
                    FrameMetadata framemetadata = ImageMethods.GetFrameMetadata(gifDecoder, pgf, count);
                    // TotalMilliseconds is the whole delay of the TimeSpan in milliseconds.
                    int delay = (int)framemetadata.Delay.TotalMilliseconds;
                    lst_Delay_Data.Add(delay);
                    count++;
                }
            }

            return lst_Delay_Data;
        }

        /// <summary>
        /// Decodes a GIF on a worker thread, composes each frame at full canvas size, and writes it
        /// as a PNG into SaveToTempFilePath. It returns the path of a frame file, or an empty
        /// string if none is found.
        /// </summary>
        private async Task<string> GifImageProcessAsync(string GifFilePath, string SaveToTempFilePath)
        {
            string strFirstPath = string.Empty;
            await Task.Run(() =>
            {
                GifFile pgf;
                var BitmapDecoder = ImageMethods.GetDecoder(GifFilePath, out pgf);
                var gifDecoder = BitmapDecoder as GifBitmapDecoder;

                // Frames can cover only part of the image, so each one is drawn onto a canvas of
                // the GIF's full size.
                var fullSize = ImageMethods.GetFullSize(gifDecoder, pgf);

                int count = 0;
                // previousframe carries the composed canvas that the next frame is drawn over. It
                // starts null for the first frame.
                BitmapSource previousframe = null;
                string[] array;

                foreach (BitmapFrame frame in gifDecoder.Frames)
                {
                    FrameMetadata framemetadata = ImageMethods.GetFrameMetadata(gifDecoder, pgf, count);
                    
                    // Builds the visible image for this frame from its pixels, its metadata and
                    // the carried canvas.
                    var result = ImageMethods.MakeFrame(fullSize, frame, framemetadata, previousframe);

                    // dispose logic
                    switch (framemetadata.DisposalMethod)
                    {
                        // With no disposal, the composed result becomes the base for the next
                        // frame.
                        case UC_Coreliquid.FrameDisposalMethod.None:
                        case UC_Coreliquid.FrameDisposalMethod.DoNotDispose:
                            previousframe = result;
                            break;

                        case UC_Coreliquid.FrameDisposalMethod.RestoreBackground:
                            // RestoreBackground clears this frame's area before the next frame. A
                            // frame covering the full canvas resets the base to null.
                            previousframe = ImageMethods.IsFullFrame(framemetadata, fullSize) ? null : ImageMethods.ClearArea(result, framemetadata);
                            break;

                        // RestorePrevious leaves previousframe unchanged, so the next frame is
                        // drawn over the canvas from before this frame.
                        case UC_Coreliquid.FrameDisposalMethod.RestorePrevious:
                            break;
                    }

                    // save the frame as a png file
                    string savepath = count.ToString("D3") + ".png";

                    // Zero-padded three-digit names keep frames in order: frame 7 is saved as
                    // "007.png". From 1000 on, names grow to four digits.
                    var frameDestinationPath = Path.Combine(SaveToTempFilePath, savepath);
                    using (var stream = new FileStream(frameDestinationPath, FileMode.Create))
                    {
                        var png = new PngBitmapEncoder();
                        png.Frames.Add(BitmapFrame.Create(result));
                        png.Save(stream);
                        stream.Close();
                    }

                    if (count.Equals(0))
                    {
                        // Remembers the first frame's path. This value is replaced below whenever
                        // the folder listing is not empty.
                        strFirstPath = frameDestinationPath;
                    }
                    count++;
                }

                // The returned path becomes the first entry Directory.GetFiles lists for the
                // folder, which includes any files already there.
                array = Directory.GetFiles(SaveToTempFilePath);

                if (array.Length > 0)
                {
                    strFirstPath = array[0];
                }
            });

            return strFirstPath;
        }
    }
}
