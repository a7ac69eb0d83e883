/*
 * Shows one wallpaper choice as either a looping video preview or a still image, with a badge icon
 * marking it as dynamic or static. Callers set the path and type properties, then call
 * SetupSource; the radio button's Checked event marks the item selected. Video playback is paused
 * or resumed through LoadedBehavior, and it also pauses on open when a registry setting for
 * dynamic wallpaper is below 1.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using static UC_Gaming_Gear.DataCenter;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_HMI_WallpaperBtn.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HMI_WallpaperBtn : System.Windows.Controls.UserControl
    {
        #region    External Variables Declaration
        public string SourcePath { get; set; }
        public string ImgPath { get; set; }
        public string ThemeName { get; set; }
        public bool IsVideo { get; set; }
        public bool IsCanEdit { get; set; }
        public bool IsSelected { get; set; }
        public UC_HMI_WallpaperBtn()
        {
            this.InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Set SourcePath and IsVideo before calling; a missing file leaves the preview empty but
        /// the type badge is still set.
        /// </summary>
        public void SetupSource()
        {
            if(File.Exists(SourcePath))
            {
                if(IsVideo)
                {
                    _Media.Source = new Uri(SourcePath);    // Video Path
                }
                else
                {
                    var bitmap = new BitmapImage();
                    var uri = new Uri(SourcePath, UriKind.RelativeOrAbsolute); 
                    bitmap.BeginInit();
                    bitmap.UriSource = uri;
                    // OnLoad reads the whole image during EndInit, so the file is not kept open
                    // afterwards.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    _Image.Source = bitmap; // Img Path
                }
            }
            if(IsVideo)
            {
                _Img_SourceType.Source = TryFindResource("PNG_Wallpaper_Dynamic") as BitmapImage;
            }
            else
            {
                _Img_SourceType.Source = TryFindResource("PNG_Wallpaper_Static") as BitmapImage;
            }
        }

        private void _Media_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinding and replaying on end makes the video loop.
            _Media.Position = TimeSpan.FromMilliseconds(1);
            _Media.Play();
        }

        public void SetAnimatePause()
        {
            // Images never set _Media.Source, so these calls do nothing for them.
            if(_Media.Source != null)
            {
                _Media.LoadedBehavior = System.Windows.Controls.MediaState.Pause;
            }
        }
        public void SetAnimatePlay()
        {
            if (_Media.Source != null)
            {
                _Media.LoadedBehavior = System.Windows.Controls.MediaState.Play;
            }
        }

        private void _RBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Selection is recorded only when the main window exists and the file is still on
            // disk.
            if (DataCenter._MainWindow != null && File.Exists(SourcePath))
            {
                this.IsSelected = true;
                if (!IsVideo)
                {
                    var bitmap = new BitmapImage();
                    var uri = new Uri(SourcePath, UriKind.RelativeOrAbsolute);
                    bitmap.BeginInit();
                    bitmap.UriSource = uri;
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                }
            }

        }

        private void _Media_MediaOpened(object sender, RoutedEventArgs e)
        {
            if(_Media.Source == null) { return; }
            // When the dynamic wallpaper registry value read through C_Registry is below 1, the
            // preview stays paused once it opens.
            if (C_Registry.GetKeyIntValue("Component\\Gaming Gear\\MEG_VisionX", "Wallpaper_Dynamic") < 1)
            {
                _Media.LoadedBehavior = System.Windows.Controls.MediaState.Pause;
            }
        }
    }
}
