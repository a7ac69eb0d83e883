/*
 * Defines the serialized shapes of wallpaper and display profiles, and handles choosing a video to
 * use as a wallpaper. The click handler opens a file dialog limited to four video extensions and
 * turns the chosen path into a StorageFile. It passes that file to the shared video editor along
 * with a size flag and shows the editing grid. It then hides the wallpaper selection panel
 * whatever the outcome.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Windows.Storage;

namespace UC_Gaming_Gear
{
#region Info_page
    /// <summary>
    /// Root of a wallpaper profile; the list is written under the serialized name
    /// WallpaperBackground rather than its property name WP_Profile.
    /// </summary>
    [DataContract(Name = "WallpaperProfile")]
    public class WallpaperProfile
    {
        [DataMember(Name = "WallpaperBackground")]
        public List<WallpaperBackground> WP_Profile { get; set; }
    }
    /// <summary>
    /// One wallpaper entry; its three flag-like members are stored as int, not bool, so code
    /// reading them compares against numbers.
    /// </summary>
    public class WallpaperBackground
    {
        /// <summary>
        /// 玩家设置路径
        /// </summary>
        [DataMember(Name = "SourcePath")]
        public string SourcePath { get; set; }
        [DataMember(Name = "IsUserUpload")]
        public int IsUserUpload { get; set; }
        [DataMember(Name = "IsVideo")]
        public int IsVideo { get; set; }
        [DataMember(Name = "IsSelected")]
        public int IsSelected { get; set; }
    }
    /// <summary>
    /// Per-profile layout, module and color settings. Favorite_1 to Favorite_5 are five separate
    /// lists rather than one nested list, so any code that handles favorites must address each one
    /// by name.
    /// </summary>
    public class ProfileViewModel
    {
        [DataMember(Name = "ProfileName")]
        public string ProfileName { get; set; }

        /// <summary>
        /// 玩家设置路径
        /// </summary>
        [DataMember(Name = "WallPaperPath")]
        public string WallPaperPath { get; set; }

        [DataMember(Name = "Show_Module")]
        public List<string> Show_Module { get; set; }

        [DataMember(Name = "HardwardMonitor")]
        public List<string> HardwardMonitor { get; set; }

        [DataMember(Name = "TimeZone_Contain")]
        public List<string> TimeZone_Contain { get; set; }

        [DataMember(Name = "Favorite_1")]
        public List<string> Favorite_1 { get; set; }

        [DataMember(Name = "Favorite_2")]
        public List<string> Favorite_2 { get; set; }

        [DataMember(Name = "Favorite_3")]
        public List<string> Favorite_3 { get; set; }

        [DataMember(Name = "Favorite_4")]
        public List<string> Favorite_4 { get; set; }

        [DataMember(Name = "Favorite_5")]
        public List<string> Favorite_5 { get; set; }

        [DataMember(Name = "BG_Color_Main")]
        public string BG_Color_Main { get; set; }

        [DataMember(Name = "BG_Color_Center")]
        public string BG_Color_Center { get; set; }

        [DataMember(Name = "BG_Color_Outside")]
        public string BG_Color_Outside { get; set; }

        [DataMember(Name = "Main_Color")]
        public string Main_Color { get; set; }

        [DataMember(Name = "Primary_Color")]
        public string Primary_Color { get; set; }

        [DataMember(Name = "Secondary_Color")]
        public string Secondary_Color { get; set; }

        [DataMember(Name = "Temp_BG_Color")]
        public List<string> Temp_BG_Color { get; set; }

        [DataMember(Name = "Temp_Main_Color")]
        public List<string> Temp_Main_Color { get; set; }

        [DataMember(Name = "Temp_Primary_Color")]
        public List<string> Temp_Primary_Color { get; set; }

        [DataMember(Name = "Temp_Secondary_Color")]
        public List<string> Temp_Secondary_Color { get; set; }

        [DataMember(Name = "Left_Module")]
        public string Left_Module { get; set; }

        [DataMember(Name = "Right_Module")]
        public string Right_Module { get; set; }

        [DataMember(Name = "Bottom_Module")]
        public string Bottom_Module { get; set; }

        [DataMember(Name = "ThemeName")]
        public string ThemeName { get; set; }

        [DataMember(Name = "EX_Theme")]
        public int EX_Theme { get; set; }
    }
    #endregion Info_page

    public partial class UC_AIHMI : UserControl
    {
        /// <summary>
        /// Lets the user pick a video file and opens the video editor on it, reached through the
        /// shared DataCenter instance rather than this control.
        /// </summary>
        private async void Button_AddVideo_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.mp4;*.avi;*.wmv;*.mov"
            };

            // Cancelling the dialog skips loading entirely but still falls through to the final
            // line, so the selection panel is hidden either way.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                StorageFile file = await Windows.Storage.StorageFile.GetFileFromPathAsync(openFileDialog.FileName);

                if (file != null)
                {
                    FileInfo fileInfo = new FileInfo(file.Path);
                    // Integer division truncates the size to whole mebibytes before comparing. A
                    // 20.9 MiB file gives 20 and is not flagged, while a 21 MiB file gives 21 and
                    // is flagged, so only files of at least 21 MiB pass true.
                    DataCenter._AIHMI.VideoEditor.InputVideo(file, (fileInfo.Length / 1024 / 1024 > 20));
                    DataCenter._AIHMI.gridEditVideo.Visibility = Visibility.Visible;
                }
            }

            // Runs after both the loaded and the cancelled paths, closing the add-wallpaper choice
            // panel.
            Grid_Add_Wallpaper_Selection.Visibility = Visibility.Hidden;
        }
    }
}
