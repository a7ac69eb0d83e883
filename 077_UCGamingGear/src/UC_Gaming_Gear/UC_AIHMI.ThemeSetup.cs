/*
 * Drives the theme and wallpaper setup panel of this control. Opening the panel reads two toggle
 * flags from the registry and fills in a default wallpaper path from the profile name. It then
 * loads the saved wallpaper list from a JSON text file, adds or drops festival and birthday
 * entries depending on the day, and swaps placeholder Border slots for wallpaper buttons. Those
 * buttons feed the checked and right-click handlers, which update the preview and
 * user_Profile.WallPaperPath or position the delete overlay. Profile colour strings become brushes
 * and resources here, and the colour picker writes picked colours back into user_Profile and the
 * matching resources.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Win32;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_AIHMI.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class UC_AIHMI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Rebuilds the whole panel state from user_Profile, the registry and the wallpaper file on
        /// each click. Nothing in this method turns the setup button back on after it is disabled.
        /// </summary>
        public void Button_ThemeSetup_Click(object sender, RoutedEventArgs e)
        {
            Button_ThemeSetup.IsEnabled = false;
            Rbtn_Personalize.IsChecked = true;
            this.Grid_Personalize.Visibility = Visibility.Visible;
            this.Grid_Themes.Visibility = Visibility.Hidden;
            Grid_PopWindow_IfGotoGamingMode.Visibility = Visibility.Visible;
            Viewbox_Preview.Visibility = Visibility.Visible;
            // When EX_Theme is 1 the themes tab is opened instead: its click handler runs first,
            // then the grids are flipped, overriding the visibility set just above.
            if (user_Profile.EX_Theme == 1)
            {
                Rbtn_Themes_Click(sender, e);
                Rbtn_Themes.IsChecked = true;
                this.Grid_Personalize.Visibility = Visibility.Hidden;
                this.Grid_Themes.Visibility = Visibility.Visible;
            }

            #region WallpaperProfile
            // Any positive registry value turns the checkbox on; zero or a negative value leaves
            // it off.
            if (C_Registry.GetKeyIntValue("Component\\Gaming Gear\\MEG_VisionX", "Wallpaper_Dynamic") > 0)
            {
                CheckBox_Dynamic.IsChecked = true;
            }
            else
            {
                CheckBox_Dynamic.IsChecked = false;
            }

            if (C_Registry.GetKeyIntValue("Component\\Gaming Gear\\MEG_VisionX", "SoundEffect") > 0)
            {
                CheckBox_SoundEffect.IsChecked = true;
            }
            else
            {
                CheckBox_SoundEffect.IsChecked = false;
            }

            // A profile with no stored wallpaper gets a default video picked by profile name; any
            // name other than the three listed falls to the generic background.
            if (string.IsNullOrEmpty(user_Profile.WallPaperPath))
            {
                switch (user_Profile.ProfileName)
                {
                    case "Working":
                        user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + 
                            "Gaming Gear\\MEG_VisionX\\Wallpaper\\dynamic_bg_futuristic.mp4";
                        break;
                    case "Meeting":
                        user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + 
                            "Gaming Gear\\MEG_VisionX\\Wallpaper\\dynamic_bg_light.mp4";
                        break;
                    case "Entertainment":
                        user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + 
                            "Gaming Gear\\MEG_VisionX\\Wallpaper\\dynamic_bg_color.mp4";
                        break;
                    default:
                        user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + 
                            "Gaming Gear\\MEG_VisionX\\Wallpaper\\dynamic_bg.mp4";
                        break;
                }
            }

            // The list is reset before the file is read, so an absent or empty file leaves an
            // empty list rather than the entries from a previous call.
            wp_Profile.WP_Profile = new List<WallpaperBackground>();
          
            if (File.Exists(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\WallpaperProfile.txt"))
            {
                string jsonInfo = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\WallpaperProfile.txt");
                if (jsonInfo != "")
                {
                    // Deserialization replaces the whole wp_Profile object, so WP_Profile can come
                    // back null when the JSON lacks it. That is why the list is null-checked
                    // before use.
                    wp_Profile = CS_CommonAPI.EX_JSON.JSONDeSerializer<WallpaperProfile>(jsonInfo);

                }
            }

            if (wp_Profile.WP_Profile != null)
            {
                #region Festival Wallpaper

                // On festival days special entries are added; on other days the else branch strips
                // them out, so they do not linger in the saved list.
                if (CheckFestivalDay())
                {
                    string str_FestivalWallpaper = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\";
                    // The local date as month and day digits picks the file. The default case
                    // empties the path, so a day with no matching file adds nothing.
                    string str_MMdd = System.DateTime.Now.ToString("MMdd");
                    switch (str_MMdd)
                    {
                        case "0214":
                            str_FestivalWallpaper += "dynamic_bg_festival_valentine.mp4";
                            break;
                        case "0401":
                            str_FestivalWallpaper += "dynamic_bg_festival_aprilfool.mp4";
                            break;
                        case "0801":
                            str_FestivalWallpaper += "dynamic_bg_festival_anniversary.mp4";
                            break;
                        case "1031":
                            str_FestivalWallpaper += "dynamic_bg_festival_halloween.mp4";
                            break;
                        case "1224":
                        case "1225":
                            str_FestivalWallpaper += "dynamic_bg_festival_christmas.mp4";
                            break;
                        case "1231":
                            str_FestivalWallpaper += "dynamic_bg_festival_newyear.mp4";
                            break;
                        default:
                            str_FestivalWallpaper = string.Empty;
                            break;
                    }

                    if (string.IsNullOrEmpty(str_FestivalWallpaper) == false &&
                        wp_Profile.WP_Profile.Any(x => x.SourcePath.Equals(str_FestivalWallpaper)) == false)
                    {
                        // Insert at index 4, or at the end when the list holds fewer than four
                        // entries. The Any check above keeps a festival wallpaper from
                        // being added twice when it is already saved in the profile.
                        wp_Profile.WP_Profile.Insert(Math.Min(4, wp_Profile.WP_Profile.Count), new WallpaperBackground()
                        {
                            SourcePath = str_FestivalWallpaper,
                            IsUserUpload = 0,
                            IsVideo = 1
                        });
                    }

                    //Birthday Wallpaper
                    string birthday = C_Registry.GetKeyValue("Component\\My Device\\", "Birthday");
                    // The birthday check only runs when CheckFestivalDay returned true. The stored
                    // value loses its first four characters and then every dash, so a value shaped
                    // yyyy-MM-dd becomes MMdd for the comparison. A value shorter than four
                    // characters makes Remove throw.
                    if (string.IsNullOrEmpty(birthday) == false)
                    {
                        birthday = birthday.Remove(0, 4).Replace("-", "");
                        if (str_MMdd.Equals(birthday))
                        {
                            // The birthday entry uses the same position, so on a day that is
                            // both a festival and the birthday it ends up ahead of the festival
                            // wallpaper when the list holds at least four entries.
                            wp_Profile.WP_Profile.Insert(Math.Min(4, wp_Profile.WP_Profile.Count), new WallpaperBackground()
                            {
                                SourcePath = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\dynamic_bg_festival_birthday.mp4",
                                IsUserUpload = 0,
                                IsVideo = 1,
                                IsSelected = 0
                            });
                        }
                    } 
                }
                else
                {
                    // Matches entries whose path equals any festival file or the birthday file,
                    // using exact, case-sensitive comparison. Where is lazy, so Count and
                    // FirstOrDefault below re-run the query, but both run before Remove and see
                    // the same list.
                    var festivalWallpaper = wp_Profile.WP_Profile.Where(
                        x => x.SourcePath.Equals(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\dynamic_bg_festival_valentine.mp4")
                            || x.SourcePath.Equals(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\dynamic_bg_festival_aprilfool.mp4")
                            || x.SourcePath.Equals(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\dynamic_bg_festival_anniversary.mp4")
                            || x.SourcePath.Equals(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\dynamic_bg_festival_halloween.mp4")
                            || x.SourcePath.Equals(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\dynamic_bg_festival_christmas.mp4")
                            || x.SourcePath.Equals(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\dynamic_bg_festival_newyear.mp4")
                            || x.SourcePath.Equals(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Festival\\dynamic_bg_festival_birthday.mp4"));

                    // Only the first matching entry is handled and removed per call; any further
                    // matches stay in the list.
                    if (festivalWallpaper != null && festivalWallpaper.Count() > 0)
                    {
                        // If the current wallpaper is the entry about to be removed, it falls back
                        // to the default video of the mode button whose Tag is "Checked". The
                        // inner break stops at the first such button, and with no checked button
                        // the path is left as it was.
                        if (user_Profile.WallPaperPath.Equals(festivalWallpaper.FirstOrDefault().SourcePath))
                        {
                            foreach (Button btn in this.StackPanel_Button_Mode.Children.OfType<Button>())
                            {
                                if (btn.Tag.ToString().Equals("Checked"))
                                {
                                    switch (btn.Name)
                                    {
                                        case "Button_Mode_Working":
                                            user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Wallpaper\\dynamic_bg_futuristic.mp4";
                                            break;
                                        case "Button_Mode_Meeting":
                                            user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Wallpaper\\dynamic_bg_light.mp4";
                                            break;
                                        case "Button_Mode_Entertainment":
                                            user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Wallpaper\\dynamic_bg_color.mp4";
                                            break;
                                        default:
                                            user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Wallpaper\\dynamic_bg.mp4";
                                            break;
                                    }

                                    break;
                                }
                            }
                        }

                        wp_Profile.WP_Profile.Remove(festivalWallpaper.FirstOrDefault());
                    }
                }
                #endregion

                // Each profile entry takes the first remaining Border placeholder in
                // WP_WallpaperData and becomes a wallpaper button at that index, so the panel
                // layout keeps its slots. Once no Border is left, further entries get no button.
                foreach (var wp in wp_Profile.WP_Profile)
                {
                    for (int i = 0; i < WP_WallpaperData.Children.Count; i++)
                    {
                        if (WP_WallpaperData.Children[i] is Border)
                        {
                            UC_HMI_WallpaperBtn dynamic_wallpaper = new UC_HMI_WallpaperBtn()
                            {
                                SourcePath = wp.SourcePath,
                                IsVideo = (wp.IsVideo == 1),
                                IsCanEdit = (wp.IsUserUpload == 1),
                                IsSelected = (user_Profile.WallPaperPath.Equals(wp.SourcePath)),
                                Margin = new Thickness(50, 37, 0, 0)
                            };

                            dynamic_wallpaper.SetupSource();
                            // A shared group name makes the radio buttons mutually exclusive, so
                            // checking one unchecks the others. WallpaperRBtn_Checked relies on
                            // that when it syncs IsSelected.
                            dynamic_wallpaper._RBtn.GroupName = "WallpaperBtn";

                            // The entry matching the saved wallpaper loads the preview
                            // immediately. IsChecked is set before the Checked handler is
                            // attached, so this initial selection does not run
                            // WallpaperRBtn_Checked.
                            if (dynamic_wallpaper.IsSelected)
                            {
                                if (dynamic_wallpaper.IsVideo)
                                {
                                    media_Preview.Source = new Uri(dynamic_wallpaper.SourcePath);
                                }
                                else
                                {
                                    image_Preview.Source = LoadImageToMemory(dynamic_wallpaper.SourcePath);
                                }
                                dynamic_wallpaper._RBtn.IsChecked = true;
                            }

                            dynamic_wallpaper._RBtn.Checked += WallpaperRBtn_Checked;
                            dynamic_wallpaper.MouseRightButtonUp += WallpaperBtn_MouseRightButtonUp;
                            // Removing and inserting at the same index keeps the placeholder's
                            // position; the break makes each entry fill exactly one slot.
                            WP_WallpaperData.Children.Remove(WP_WallpaperData.Children[i]);
                            WP_WallpaperData.Children.Insert(i, dynamic_wallpaper);
                            break;
                        }
                    }
                }
            }
            #endregion

            #region ColorData
            // The ShowCut keys hold Color values while the Color_ keys hold SolidColorBrush
            // objects, so readers of these resources must cast to the matching type.
            this.Resources["Color_Wallpaper_Color_Value_BG_Preview"] = ToSolidColorBrush(user_Profile.BG_Color_Main);
            this.Resources["ShowCut_BG_Preview_3"] = ToSolidColorBrush(user_Profile.BG_Color_Main).Color;
            this.Resources["ShowCut_BG_Preview_2"] = ToSolidColorBrush(user_Profile.BG_Color_Center).Color;
            this.Resources["ShowCut_BG_Preview_1"] = ToSolidColorBrush(user_Profile.BG_Color_Outside).Color;


            this.Resources["Color_Wallpaper_Color_Value_BG"] = ToSolidColorBrush(user_Profile.BG_Color_Main);
            this.Resources["Color_Features_Main_Preview"] = ToSolidColorBrush(user_Profile.Main_Color);
            this.Resources["Color_Features_Primary_Preview"] = ToSolidColorBrush(user_Profile.Primary_Color);
            this.Resources["Color_Features_Secondary_Preview"] = ToSolidColorBrush(user_Profile.Secondary_Color);
            // Copies whatever is stored under ShowCut_BG_3; if this control's resource dictionary
            // has no such key, the indexer yields null.
            this.Resources["Color_Slider_Value"] = this.Resources["ShowCut_BG_3"];

            // The brushes were stored just above, so these casts find SolidColorBrush instances.
            Btn_Widget_BG.Background = this.Resources["Color_Wallpaper_Color_Value_BG"] as SolidColorBrush;
            Btn_Primary_Content.Background = this.Resources["Color_Features_Main_Preview"] as SolidColorBrush;
            Btn_Secondary_Content.Background = this.Resources["Color_Features_Primary_Preview"] as SolidColorBrush;
            Btn_Secondary_Tertiary.Background = this.Resources["Color_Features_Secondary_Preview"] as SolidColorBrush;

            // Ends setup by running the colour-change handler as if the widget background button
            // were clicked, with null event args.
            Btn_Color_Change_Click(this.Btn_Widget_BG, null);
            #endregion
        }


        #region Dynamic wallpaper right-click, delete button event
        /// <summary>
        /// Remembers the right-clicked themes button for a later delete and, for user-uploaded
        /// entries only, shows the delete overlay next to it. The overlay's position comes from the
        /// button's index in WP_ThemesData. A sender that is not a wallpaper button yields null,
        /// and the resulting exception is swallowed by the empty catch, so nothing happens.
        /// </summary>
        private void WP_ThemesBtn_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TempDelete_Wallpaper = (sender as UC_HMI_WallpaperBtn);
                if (TempDelete_Wallpaper.IsCanEdit)
                {
                    Grid_Delete_Wallpaper_Selection.Visibility = Visibility.Visible;
                    for (int i = 0; i < WP_ThemesData.Children.Count; i++)
                    {
                        if (WP_ThemesData.Children[i] is UC_HMI_WallpaperBtn && (WP_ThemesData.Children[i] as UC_HMI_WallpaperBtn) == TempDelete_Wallpaper)
                        {
                            // Rows of seven: x = 560 + 218*(i+1). For example, i=2 gives 1214 at y
                            // 600, while i=8 gives 560 + 218*2 = 996 on the second row at y 900.
                            if (i < 7)
                            {
                                this.SP_DeleteWallpaper.Margin = new Thickness(560 + 218 * (i + 1), 600, 0, 0);
                            }
                            else
                            {
                                this.SP_DeleteWallpaper.Margin = new Thickness(560 + 218 * ((i + 1) - 7), 900, 0, 0);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same flow as the themes handler, but for WP_WallpaperData with rows of eight and
        /// different offsets; exceptions are swallowed the same way.
        /// </summary>
        private void WallpaperBtn_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TempDelete_Wallpaper = (sender as UC_HMI_WallpaperBtn);
                if (TempDelete_Wallpaper.IsCanEdit)
                {
                    Grid_Delete_Wallpaper_Selection.Visibility = Visibility.Visible;
                    for (int i = 0; i < WP_WallpaperData.Children.Count; i++)
                    {
                        if (WP_WallpaperData.Children[i] is UC_HMI_WallpaperBtn && (WP_WallpaperData.Children[i] as UC_HMI_WallpaperBtn) == TempDelete_Wallpaper)
                        {
                            // x = 770 + 195*i. For example, i=3 gives 1355 at y 1000, while i=9
                            // gives 770 + 195 = 965 at y 1240.
                            if (i < 8)
                            {
                                this.SP_DeleteWallpaper.Margin = new Thickness(770 + 195 * i, 1000, 0, 0);
                            }
                            else
                            {
                                this.SP_DeleteWallpaper.Margin = new Thickness(770 + 195 * (i - 8), 1240, 0, 0);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Walks every wallpaper button and sets IsSelected from its radio state, so exactly the
        /// checked one is marked. The checked entry's path becomes WallPaperPath, which the setup
        /// click later compares to pre-select it.
        /// </summary>
        private void WallpaperRBtn_Checked(object sender, RoutedEventArgs e)
        {
            Viewbox_Preview.Visibility = Visibility.Visible;
            for (int i = 0; i < WP_WallpaperData.Children.Count; i++)
            {
                if (WP_WallpaperData.Children[i] is UC_HMI_WallpaperBtn)
                {
                    UC_HMI_WallpaperBtn dynamic_wallpaper = WP_WallpaperData.Children[i] as UC_HMI_WallpaperBtn;
                    if (dynamic_wallpaper._RBtn.IsChecked == true)
                    {
                        dynamic_wallpaper.IsSelected = true;

                        // Video and image previews are mutually exclusive: the unused source is
                        // cleared so only one preview shows.
                        if (dynamic_wallpaper.IsVideo)
                        {
                            media_Preview.Source = new Uri(dynamic_wallpaper.SourcePath);
                            media_Preview.LoadedBehavior = MediaState.Play;
                            image_Preview.Source = null;
                        }
                        else
                        {
                            media_Preview.Source = null;
                            image_Preview.Source = LoadImageToMemory(dynamic_wallpaper.SourcePath);
                        }

                        user_Profile.WallPaperPath = dynamic_wallpaper.SourcePath;
                    }
                    else
                    {
                        dynamic_wallpaper.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Like the wallpaper handler, but for the themes list. It hides the preview viewbox, loads
        /// the video from SourcePath and also loads the separate ImgPath image without clearing
        /// either one.
        /// </summary>
        private void WP_ThemesRBtn_Checked(object sender, RoutedEventArgs e)
        {
            Viewbox_Preview.Visibility = Visibility.Hidden;
            for (int i = 0; i < WP_ThemesData.Children.Count; i++)
            {
                if (WP_ThemesData.Children[i] is UC_HMI_WallpaperBtn)
                {
                    UC_HMI_WallpaperBtn dynamic_wallpaper = WP_ThemesData.Children[i] as UC_HMI_WallpaperBtn;
                    if (dynamic_wallpaper._RBtn.IsChecked == true)
                    {
                        dynamic_wallpaper.IsSelected = true;
                        media_Preview.Source = new Uri(dynamic_wallpaper.SourcePath);
                        media_Preview.LoadedBehavior = MediaState.Play;
                        image_Preview.Source = LoadImageToMemory(dynamic_wallpaper.ImgPath);
                        user_Profile.WallPaperPath = dynamic_wallpaper.SourcePath;
                    }
                    else
                    {
                        dynamic_wallpaper.IsSelected = false;
                    }
                }
            }
        }




        /// <summary>
        /// Any mouse-up over the add-wallpaper overlay closes it.
        /// </summary>
        private void Grid_Add_Wallpaper_Selection_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Grid_Add_Wallpaper_Selection.Visibility = Visibility.Hidden;
        }


        private void Btn_Add_Wallpaper_Click(object sender, RoutedEventArgs e)
        {
            Grid_Add_Wallpaper_Selection.Visibility = Visibility.Visible;
        }

        #endregion

        /// <summary>
        /// Loops the preview video by rewinding to zero and replaying when it ends. GC.Collect
        /// forces a full collection at each loop end.
        /// </summary>
        private void Media_Preview_MediaEnded(object sender, RoutedEventArgs e)
        {
            this.media_Preview.Position = TimeSpan.Zero;
            this.media_Preview.Play();
            GC.Collect();
        }

        #region Picture Preview

        /// <summary>
        /// OnLoad caching reads the whole file during EndInit and releases it, so the file can be
        /// moved or deleted afterwards while the image stays usable. A missing or null path returns
        /// null, and the BitmapImage created above is discarded.
        /// </summary>
        private BitmapImage LoadImageToMemory(string ImagePath)
        {
            BitmapImage bi = new BitmapImage();

            if (System.IO.File.Exists(ImagePath))
            {
                Uri u = new Uri(ImagePath, UriKind.RelativeOrAbsolute);
                bi.BeginInit();
                bi.UriSource = u;
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();

                return bi;
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Strips every '#', then treats six hex digits as opaque RGB and eight as ARGB. For
        /// example, "#FF8000" gives A255 R255 G128 B0, and "80FF8000" gives A128 with the same RGB.
        /// Any other length returns a brush with the default Color. Non-hex digits make
        /// Convert.ToByte throw FormatException, and a null string throws on Replace.
        /// </summary>
        public SolidColorBrush ToSolidColorBrush(string hexColorString)
        {
            SolidColorBrush s = new SolidColorBrush();
            string tempHex = hexColorString.Replace("#", "");
            if (tempHex.Length == 6)
            {
                s.Color = Get_ColorEnconder(255,
                    Convert.ToByte(tempHex.Substring(0, 2), 16),
                    Convert.ToByte(tempHex.Substring(2, 2), 16),
                    Convert.ToByte(tempHex.Substring(4, 2), 16));
            }
            else if (tempHex.Length == 8)
            {
                s.Color = Get_ColorEnconder(Convert.ToByte(tempHex.Substring(0, 2), 16),
                    Convert.ToByte(tempHex.Substring(2, 2), 16),
                    Convert.ToByte(tempHex.Substring(4, 2), 16),
                    Convert.ToByte(tempHex.Substring(6, 2), 16));
            }
            return s;
        }

        /// <summary>
        /// Gives the same result as Color.FromArgb; the brush is only an intermediate.
        /// </summary>
        public Color Get_ColorEnconder(byte Opacity, byte R, byte G, byte B)
        {
            return new SolidColorBrush(Color.FromArgb(Opacity, R, G, B)).Color;
        }

        /// <summary>
        /// Picks the colour under the click and writes it into whichever profile colour
        /// i_Current_ColorPanel selects (0 background, 1 main, 2 primary, 3 secondary). A selector
        /// button is updated only when its background's string form equals the stored profile
        /// string, so stored colours must use the brush's "#AARRGGBB" text form to match. Within
        /// the switch, continue and break both move on to the next button.
        /// </summary>
        private void Border_ColorValue_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point point = e.GetPosition(Border_ColorValue);
            var newPickedColor = GetColorAt(point);

            foreach (var item in Sp_Color_Selector.Children)
            {
                if (item is Button)
                {
                    Button btn = item as Button;
                    switch (i_Current_ColorPanel)
                    {
                        case 0:
                            if (btn.Background.ToString().Equals(user_Profile.BG_Color_Main))
                            {
                                // The substrings below assume the "#AARRGGBB" layout: index 1 is
                                // alpha, 3 red, 5 green and 7 blue.
                                user_Profile.BG_Color_Main = newPickedColor.ToString();
                                btn.Background = this.ToSolidColorBrush(newPickedColor.ToString());
                                this.Resources["ShowCut_BG_Preview_3"] =
                                    Get_ColorEnconder(Convert.ToByte(user_Profile.BG_Color_Main.Substring(1, 2), 16),
                                    Convert.ToByte(user_Profile.BG_Color_Main.Substring(3, 2), 16),
                                    Convert.ToByte(user_Profile.BG_Color_Main.Substring(5, 2), 16),
                                    Convert.ToByte(user_Profile.BG_Color_Main.Substring(7, 2), 16));

                                this.Resources["ShowCut_BG_Preview_2"] =
                                    Get_ColorEnconder(Convert.ToByte(user_Profile.BG_Color_Center.Substring(1, 2), 16),
                                    Convert.ToByte(user_Profile.BG_Color_Center.Substring(3, 2), 16),
                                    Convert.ToByte(user_Profile.BG_Color_Center.Substring(5, 2), 16),
                                    Convert.ToByte(user_Profile.BG_Color_Center.Substring(7, 2), 16));

                                // The outside ring's alpha is forced to 0, so its own first two
                                // hex digits are skipped and only its RGB is kept.
                                this.Resources["ShowCut_BG_Preview_1"] =
                               Get_ColorEnconder(0,
                                    Convert.ToByte(user_Profile.BG_Color_Outside.Substring(3, 2), 16),
                                    Convert.ToByte(user_Profile.BG_Color_Outside.Substring(5, 2), 16),
                                    Convert.ToByte(user_Profile.BG_Color_Outside.Substring(7, 2), 16));
                                continue;
                            }
                            break;
                        case 1:
                            if (btn.Background.ToString().Equals(user_Profile.Main_Color))
                            {
                                user_Profile.Main_Color = newPickedColor.ToString();
                                btn.Background = this.ToSolidColorBrush(newPickedColor.ToString());
                                // Main colour feeds Btn_Primary_Content, primary feeds
                                // Btn_Secondary_Content and secondary feeds
                                // Btn_Secondary_Tertiary, matching the wiring done during setup.
                                this.Resources["Color_Features_Main_Preview"] = this.ToSolidColorBrush(user_Profile.Main_Color);
                                this.Btn_Primary_Content.Background = this.Resources["Color_Features_Main_Preview"] as SolidColorBrush;
                                continue;
                            }
                            break;
                        case 2:
                            if (btn.Background.ToString().Equals(user_Profile.Primary_Color))
                            {
                                user_Profile.Primary_Color = newPickedColor.ToString();
                                btn.Background = this.ToSolidColorBrush(newPickedColor.ToString());
                                this.Resources["Color_Features_Primary_Preview"] = this.ToSolidColorBrush(user_Profile.Primary_Color);
                                this.Btn_Secondary_Content.Background = this.Resources["Color_Features_Primary_Preview"] as SolidColorBrush;
                                continue;
                            }
                            break;
                        case 3:
                            if (btn.Background.ToString().Equals(user_Profile.Secondary_Color))
                            {
                                user_Profile.Secondary_Color = newPickedColor.ToString();
                                btn.Background = this.ToSolidColorBrush(newPickedColor.ToString());
                                this.Resources["Color_Features_Secondary_Preview"] = this.ToSolidColorBrush(user_Profile.Secondary_Color);
                                this.Btn_Secondary_Tertiary.Background = this.Resources["Color_Features_Secondary_Preview"] as SolidColorBrush;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
