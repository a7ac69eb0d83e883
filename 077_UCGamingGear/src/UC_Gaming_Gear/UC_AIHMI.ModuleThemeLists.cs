/*
 * Builds the option lists for three module pickers and runs the handlers for an info hover, a
 * silent-storm checkbox and a switch between a personalize panel and a themes panel.
 * Add_EZ_Mode_Module rebuilds all three pickers from user_Profile and selects each picker's stored
 * module. The themes handler rebuilds the wallpaper list from a data file on disk. It keeps only
 * themes that also have a registry key, marks the profile's saved theme, and sets which panel
 * shows based on how many children the list ends up with.
 */
using GroupItem = RalleRix.GroupItem;
using System.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_AIHMI.xaml
    /// </summary>
    public partial class UC_AIHMI : UserControl
    {
        /// <summary>
        /// Fills the left, right and bottom pickers with the same entries in the same order, so a
        /// given index means the same module in all three. Clearing first means a repeat call
        /// replaces the items rather than adding duplicates. A resource key that is missing leaves
        /// an item with null content.
        /// </summary>
        private void Add_EZ_Mode_Module(ProfileViewModel CurrentModel)
        {
            EZ_Combo_Left.Items.Clear();
            EZ_Combo_Right.Items.Clear();
            EZ_Combo_Bottom.Items.Clear();
            EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_AIEngine") as string), IsEnabled = true });
            EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_MysticLight") as string), IsEnabled = true });
            EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_UserScenario") as string), IsEnabled = true });
            EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_SystemDiagnosis") as string), IsEnabled = true });
            EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_OSDControl") as string), IsEnabled = true });
            EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_BTWIFI") as string), IsEnabled = true });
            EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_MediaControl") as string), IsEnabled = true });
            EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_AudioControl") as string), IsEnabled = true });

            EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_AIEngine") as string), IsEnabled = true });
            EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_MysticLight") as string), IsEnabled = true });
            EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_UserScenario") as string), IsEnabled = true });
            EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_SystemDiagnosis") as string), IsEnabled = true });
            EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_OSDControl") as string), IsEnabled = true });
            EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_BTWIFI") as string), IsEnabled = true });
            EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_MediaControl") as string), IsEnabled = true });
            EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_AudioControl") as string), IsEnabled = true });

            EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_AIEngine") as string), IsEnabled = true });
            EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_MysticLight") as string), IsEnabled = true });
            EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_UserScenario") as string), IsEnabled = true });
            EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_SystemDiagnosis") as string), IsEnabled = true });
            EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_MEG_HMI_OSDControl") as string), IsEnabled = true });
            EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_BTWIFI") as string), IsEnabled = true });
            EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_MediaControl") as string), IsEnabled = true });
            EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = (this.TryFindResource("T_String_AI_HMI_AudioControl") as string), IsEnabled = true });

            // Favorites are appended only if user_Profile.Show_Module lists them, always in order
            // 1 to 5 after the eight fixed entries. Their positions therefore depend on which ones
            // are present. For example, with only My Favorite-1 and My Favorite-3 listed, they
            // land at indices 8 and 9. If the favorite resource is missing, null plus "-1" gives
            // just "-1".
            if (user_Profile.Show_Module != null && user_Profile.Show_Module.Contains("My Favorite-1"))
            {
                EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-1"), IsEnabled = true });
                EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-1"), IsEnabled = true });
                EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-1"), IsEnabled = true });
            }
            if (user_Profile.Show_Module != null && user_Profile.Show_Module.Contains("My Favorite-2"))
            {
                EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-2"), IsEnabled = true });
                EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-2"), IsEnabled = true });
                EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-2"), IsEnabled = true });
            }
            if (user_Profile.Show_Module != null && user_Profile.Show_Module.Contains("My Favorite-3"))
            {
                EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-3"), IsEnabled = true });
                EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-3"), IsEnabled = true });
                EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-3"), IsEnabled = true });
            }
            if (user_Profile.Show_Module != null && user_Profile.Show_Module.Contains("My Favorite-4"))
            {
                EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-4"), IsEnabled = true });
                EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-4"), IsEnabled = true });
                EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-4"), IsEnabled = true });
            }
            if (user_Profile.Show_Module != null && user_Profile.Show_Module.Contains("My Favorite-5"))
            {
                EZ_Combo_Left.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-5"), IsEnabled = true });
                EZ_Combo_Right.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-5"), IsEnabled = true });
                EZ_Combo_Bottom.Items.Add(new ComboBoxItem() { Content = ((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-5"), IsEnabled = true });
            }

            // The pickers are fully built before any selection is set, so each lookup can see the
            // favorite entries as well as the fixed ones.
            EZ_Combo_Left.SelectedIndex = Find_Module_Index(EZ_Combo_Left, user_Profile.Left_Module);
            EZ_Combo_Right.SelectedIndex = Find_Module_Index(EZ_Combo_Right, user_Profile.Right_Module);
            EZ_Combo_Bottom.SelectedIndex = Find_Module_Index(EZ_Combo_Bottom, user_Profile.Bottom_Module);
        }

        /// <summary>
        /// Shows the info border while the pointer is over the info image. The MouseLeave handler
        /// hides it again.
        /// </summary>
        private void img_EZ_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Bor_EZ_Mode_Info.Visibility = Visibility.Visible;
        }

        private void img_EZ_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the border's layout space, so the surrounding layout
            // does not shift as the pointer moves in and out.
            this.Bor_EZ_Mode_Info.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Writes the checkbox state to the SilentStormAnimation setting and mirrors it onto the
        /// matching checkbox in func_HW, so both views agree. Senders that are not a CheckBox are
        /// ignored.
        /// </summary>
        public void CheckBox_EZ_Silentstorm_Click(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                // IsChecked is a nullable bool, so the indeterminate state (null) is treated as
                // unchecked and takes the else branch.
                if ((sender as CheckBox).IsChecked.GetValueOrDefault())
                {
                    // The stored value is inverted: a ticked box writes "0" and a cleared box
                    // writes "1".
                    this.Set_Reg_int("SilentStormAnimation", "0");
                    // func_HW may not exist yet, so the mirror step is skipped when it is null.
                    if (func_HW != null)
                        func_HW.CheckBox_Silentstorm.IsChecked = true;
                    // Setting IsChecked from code does not raise Click, so these assignments
                    // cannot re-enter this handler. This line keeps the local checkbox in step
                    // when the handler is driven by another CheckBox.
                    this.CheckBox_EZ_Silentstorm.IsChecked = true;
                }
                else
                {
                    this.Set_Reg_int("SilentStormAnimation", "1");
                    if (func_HW != null)
                        func_HW.CheckBox_Silentstorm.IsChecked = false;
                    this.CheckBox_EZ_Silentstorm.IsChecked = false;
                }
            }
        }
        /// <summary>
        /// Shows the personalize panel over the themes panel. It re-enables Apply, which the themes
        /// handler may have disabled.
        /// </summary>
        private void Rbtn_Personalize_Click(object sender, RoutedEventArgs e)
        {
            Grid_Personalize.Visibility = Visibility.Visible;
            Grid_Themes.Visibility = Visibility.Hidden;
            Button_ThemeSetup_Apply.IsEnabled = true;
        }
        /// <summary>
        /// Rebuilds the theme list each time the themes tab is chosen. Steps run in this order:
        /// remove old entries, add themes from the data file, select the profile's saved theme,
        /// then set the panels from the final child count.
        /// </summary>
        private void Rbtn_Themes_Click(object sender, RoutedEventArgs e)
        {
            Grid_Personalize.Visibility = Visibility.Hidden;
            Grid_Themes.Visibility = Visibility.Visible;

            DeleteTheme.Clear();
            string installdir = Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)), "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\MEG_VisionX");
            string version = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Gaming Gear\\MEG_VisionX", "Version");
            string rootkey = "Component\\Gaming Gear\\MEG_VisionX\\Themes\\";
            // Walks backwards so removing a child does not shift the indices still to be visited.
            // The loop stops before index 0, so the first child is kept whatever its type. Every
            // other Button is kept as well.
            for (int i = WP_ThemesData.Children.Count - 1; i > 0; i--)
            {
                if (!(this.WP_ThemesData.Children[i] is Button))
                {
                    this.WP_ThemesData.Children.Remove(WP_ThemesData.Children[i]);
                }
            }
            // Starts with an empty group list, so an empty data file leaves nothing to iterate
            // instead of a null Group.
            MEG_VisionX meginfo = new MEG_VisionX();
            meginfo.Group = new List<GroupItem>();
            if (File.Exists(DataCenter.PlatformInfo.Path_Data + "MEG_VisionX.dat"))
            {
                string Text = CS_CommonAPI.C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "MEG_VisionX.dat");
                // The file is deserialized only when it has content; an empty file keeps the empty
                // defaults set above.
                if (Text != "")
                    meginfo = CS_CommonAPI.EX_JSON.JSONDeSerializer<MEG_VisionX>(Text);
                if (meginfo.Group != null && meginfo.Group.Count > 0)
                {
                    foreach (var item in meginfo.Group)
                    {
                        foreach (var _theme in item.Themes)
                        {
                            // A theme listed in the file is shown only if a registry key with its
                            // ThemeName exists under rootkey. Entries without a key are skipped
                            // without notice.
                            if (CS_CommonAPI.C_Registry.IsKeyExist(rootkey + _theme.ThemeName) == true)
                            {
                                // Each button gets the theme's dynamic (video) background asset
                                // path and its static image path. The video path drives media
                                // playback and the image path the still preview.
                                string vdobgpath = _theme.GetAssetFullPath("bg_topic_dynamic_bg");
                                string imgbgpath = _theme.GetAssetFullPath("bg_topic_Img_bg");
                                this.AddWallpaperTheme(vdobgpath, imgbgpath, _theme.ThemeName);
                            }
                        }
                    }
                }
                // Only when the profile's EX_Theme is 1 is a saved theme restored. The button
                // whose ThemeName matches user_Profile.ThemeName is checked. Its video plays in
                // the preview, its image loads, and its source path is written back to
                // user_Profile.WallPaperPath.
                if (user_Profile.EX_Theme == 1)
                {
                    for (int i = 0; i < WP_ThemesData.Children.Count; i++)
                    {
                        if (WP_ThemesData.Children[i] is UC_HMI_WallpaperBtn)
                        {
                            UC_HMI_WallpaperBtn wallpaper = WP_ThemesData.Children[i] as UC_HMI_WallpaperBtn;
                            if (user_Profile.ThemeName == wallpaper.ThemeName)
                            {
                                wallpaper.IsSelected = true;
                                wallpaper._RBtn.IsChecked = true;
                                media_Preview.Source = new Uri(wallpaper.SourcePath);
                                media_Preview.LoadedBehavior = MediaState.Play;
                                image_Preview.Source = LoadImageToMemory(wallpaper.ImgPath);
                                user_Profile.WallPaperPath = wallpaper.SourcePath;
                                Viewbox_Preview.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                }
            }
            else
            {
                // A missing data file shows the check panel and disables Apply. The count check
                // below runs afterwards and sets the same controls again.
                Grid_Themes_Check.Visibility = Visibility.Visible;
                Grid_Themes_Setting.Visibility = Visibility.Hidden;
                Button_ThemeSetup_Apply.IsEnabled = false;
            }
            // This check runs after either branch, so its result is what stays on screen. A count
            // of 1 means only the kept first child remains and no themes were added. In that case
            // the check panel shows and Apply is disabled; otherwise the settings panel shows and
            // Apply is enabled.
            if (this.WP_ThemesData.Children.Count == 1)
            {
                Grid_Themes_Check.Visibility = Visibility.Visible;
                Grid_Themes_Setting.Visibility = Visibility.Hidden;
                Button_ThemeSetup_Apply.IsEnabled = false;
            }
            else
            {
                Grid_Themes_Check.Visibility = Visibility.Hidden;
                Grid_Themes_Setting.Visibility = Visibility.Visible;
                Button_ThemeSetup_Apply.IsEnabled = true;
            }
        }
        /// <summary>
        /// Opens a fixed web address to get more themes. UseShellExecute must be true so the
        /// address goes to the system's default handler instead of being started as a program file.
        /// </summary>
        private void Button_GetTheme_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                FileName = "https://themes.example/hmi-technology",
                UseShellExecute = true
            });
        }

    }
}
