/*
 * Builds one selectable video tile for a game-summary window and holds a static helper that sizes
 * and places windows against the screen work area. The UC_VideoItem constructor reads an
 * OverwolfGameVideo record, sets a thumbnail or a dark fallback, formats the duration and adds at
 * most four event icons chosen by the category flags it is given. Clicks and delete presses are
 * passed on to the two handlers supplied by the owner, with the tile's index as the sender.
 * C_ScreenView scales a design size measured against a 2160-pixel-high screen down to the current
 * work area, keeps the aspect ratio, and centres or places the window.
 */
using Overwolf_PELRAVEL_companion;
using System;
using System.IO;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Game_Highlights
{
    /// <summary>
    /// UC_VideoItem.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VideoItem : UserControl
    {
        /// <summary>
        /// The owner must supply a window that holds the Str_ch_GS_Highlight and Str_ch_GS_Video
        /// resources, because they are looked up with FindResource while the tile is being built.
        /// </summary>
        public UC_VideoItem(UC_Game_Summary_MainWindow _MainWindow, int _index, OverwolfGameVideo _videoinfo,
            EventHandler _ClickEventHandler, EventHandler _VideoDeleteEventHandler,
            bool _isKill, bool _isKnockout, bool _isKnockedout, bool _isDeath, bool _isVictory, bool _isAssist,
            bool _isRevived, bool _isRespawned, bool _isOther)
        {
            this.InitializeComponent();
            ThisMainWindow = _MainWindow;
            // Tiles are laid out side by side by left margin alone, 365 units per index, so the
            // tile at index 2 starts at 730.
            this.Margin = new Thickness((_index) * 365, 0, 0, 0);
            index = _index;
            videoinfo = _videoinfo;
            isKill = _isKill;
            isKnockout = _isKnockout;
            isKnockedout = _isKnockedout;
            isDeath = _isDeath;
            isVictory = _isVictory;
            isAssist = _isAssist;
            isRevived = _isRevived;
            isRespawned = _isRespawned;
            isOther = _isOther;
            ImageBrush myBrush = new ImageBrush();
            if (File.Exists(videoinfo.thumbnailPath))
            {
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.UriSource = new Uri(videoinfo.thumbnailPath, UriKind.RelativeOrAbsolute);
                // OnLoad reads the whole image during EndInit, so the thumbnail file is not held
                // open once the tile exists.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();
                myBrush.ImageSource = img;
                cv_GS_Video.Background = myBrush;
            }
            else
            {
                // With no thumbnail file, the canvas gets black at alpha 112 of 255, a translucent
                // dark placeholder.
                cv_GS_Video.Background = new SolidColorBrush(Color.FromArgb(112, 0, 0, 0));
            }
            // The comparison is exact and case-sensitive, so any other videoType value gets the
            // plain video name for screen readers.
            if (videoinfo.videoType == "HIGHLIGHT")
            {
                rb_SelectVideo.SetValue(AutomationProperties.NameProperty, (string)ThisMainWindow.FindResource("Str_ch_GS_Highlight"));
            }
            else
            {
                rb_SelectVideo.SetValue(AutomationProperties.NameProperty, (string)ThisMainWindow.FindResource("Str_ch_GS_Video"));
            }



            // The duration is taken as milliseconds, so 95000 becomes 00:01:35 and is shown as
            // 01:35.
            TimeSpan ts = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(videoinfo.duration));
            tb_Video_Duration.Text = ts.ToString(@"mm\:ss");
            if (videoinfo.events != null)
            {
                // v_index is both the position of the next icon and the running count that ends
                // the loop at four.
                int v_index = 0;
                bool isKill_added = false;
                bool isKnockout_added = false;
                bool isKnockedout_added = false;
                bool isDeath_added = false;
                bool isVictory_added = false;
                bool isAssist_added = false;
                bool isRevived_added = false;
                bool isRespawned_added = false;
                bool isOther_added = false;
                for (int i = 0; i < videoinfo.events.Count; i++)
                {
                    string v_event = videoinfo.events[i];
                    // The else-if chain gives each event string at most one icon, in the order
                    // kill, knockout, knocked out, death, victory, assist, revived, respawned,
                    // other, and each category shows only its first match. For example, with
                    // events kill_1, kill_2 and death and both flags set, kill_1 gets icon 0,
                    // kill_2 is skipped and death gets icon 1. Contains is case-sensitive.
                    if (!isKill_added & _isKill && (v_event.Contains("kill") || v_event.Contains("elimination")))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, v_event, false));
                        v_index += 1;
                        isKill_added = true;
                    }
                    else if (!isKnockout_added & _isKnockout && (v_event.Contains("knockout") || v_event.Contains("knockdown")))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, v_event, false));
                        v_index += 1;
                        isKnockout_added = true;
                    }
                    else if (!isKnockedout_added & _isKnockedout && (v_event.Contains("knockedout") || v_event.Contains("knocked_out")))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, v_event, false));
                        v_index += 1;
                        isKnockedout_added = true;
                    }
                    else if (!isDeath_added & _isDeath && videoinfo.events[i].Contains("death"))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, v_event, false));
                        v_index += 1;
                        isDeath_added = true;
                    }
                    else if (!isVictory_added & _isVictory && videoinfo.events[i].Contains("victory"))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, v_event, false));
                        v_index += 1;
                        isVictory_added = true;
                    }
                    else if (!isAssist_added & _isAssist && videoinfo.events[i].Contains("assist"))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, v_event, false));
                        v_index += 1;
                        isAssist_added = true;
                    }
                    else if (!isRevived_added & _isRevived && videoinfo.events[i].Contains("revived"))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, v_event, false));
                        v_index += 1;
                        isRevived_added = true;
                    }
                    else if (!isRespawned_added & _isRespawned && videoinfo.events[i].Contains("respawned"))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, v_event, false));
                        v_index += 1;
                        isRespawned_added = true;
                    }
                    else if (!isOther_added & _isOther
                        && !v_event.Contains("kill") && !v_event.Contains("elimination") && !v_event.Contains("knockout") && !v_event.Contains("knockdown")
                        && !v_event.Contains("knockedout") && !v_event.Contains("knocked_out") && !v_event.Contains("death") && !v_event.Contains("victory")
                        && !v_event.Contains("assist") && !v_event.Contains("revived") && !v_event.Contains("respawned"))
                    {
                        cv_GS_Video_Events.Children.Add(new UC_VideoEventIcon(v_index, "", false));
                        v_index += 1;
                        isOther_added = true;
                    }
                    if (v_index >= 4) break;
                }
                // Each icon slot is 70 wide, so three icons give a canvas width of 210.
                cv_GS_Video_Events.Width = cv_GS_Video_Events.Children.Count * 70;
            }
            // The handlers are attached last, so they are raised only once the tile is fully
            // built.
            this.VideoSelectEventHandler += _ClickEventHandler;
            this.VideoDeleteEventHandler += _VideoDeleteEventHandler;
        }

        private EventHandler VideoSelectEventHandler;
        private EventHandler VideoDeleteEventHandler;

        /// <summary>
        /// Public so the owner can read back which recording this tile shows.
        /// </summary>
        public OverwolfGameVideo videoinfo;
        int index;
        bool isKill;
        bool isKnockout;
        bool isKnockedout;
        bool isDeath;
        bool isVictory;
        bool isAssist;
        bool isRevived;
        bool isRespawned;
        
        /// <summary>
        /// The true default is replaced by the constructor's argument, and the event loop reads the
        /// constructor parameters, not these fields.
        /// </summary>
        bool isOther = true;
        UC_Game_Summary_MainWindow ThisMainWindow;
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (VideoSelectEventHandler != null)
            {
                // The sender passed on is the tile's index, not the control, so receivers must
                // treat it as an int position.
                VideoSelectEventHandler(index, e);
            }
        }
        //勾選取消時把 icon 傳送訊息改成白色
        private void Rb_SelectVideo_Unchecked(object sender, RoutedEventArgs e)
        {
            if (cv_GS_Video_Events.Children.Count > 0)
            {
                // The cast holds because the constructor adds only UC_VideoEventIcon children to
                // this canvas.
                for (int i = 0; i < cv_GS_Video_Events.Children.Count; i++)
                {
                    ((UC_VideoEventIcon)cv_GS_Video_Events.Children[i]).isUnchecked();
                }
            }
            br_GS_Video.BorderThickness = new Thickness(0, 0, 0, 0);
        }
        //勾選時把 icon 傳送訊息改成紅色
        private void Rb_SelectVideo_Checked(object sender, RoutedEventArgs e)
        {
            if (cv_GS_Video_Events.Children.Count > 0)
            {
                for (int i = 0; i < cv_GS_Video_Events.Children.Count; i++)
                {
                    ((UC_VideoEventIcon)cv_GS_Video_Events.Children[i]).isChecked();
                }
            }
            // A resource reference, unlike a fixed brush, follows later changes to that resource,
            // so the border colour can be swapped without touching this tile.
            br_GS_Video.SetResourceReference(Control.BorderBrushProperty, "br_GS_Video_border_brush_nor");
            br_GS_Video.BorderThickness = new Thickness(4, 4, 4, 4);
        }

        private void Bt_GS_Video_delete_Click(object sender, RoutedEventArgs e)
        {
            if(VideoDeleteEventHandler != null)
            {
                // As with selection, the index goes out as the sender so the owner can find which
                // tile to remove.
                VideoDeleteEventHandler(index, e);
            }
        }

        private void Gr_GS_Video_MouseEnter(object sender, MouseEventArgs e)
        {
            // The delete button appears on hover only when the running GameHighlightsVersion is at
            // least the version in this comparison, so older builds never show it.
            if (UC_Game_Summary_MainWindow.GameHighlightsVersion >= new Version("1.0.0.09"))
            {
                br_GS_Video_delete.Visibility = Visibility.Visible;
            }
            
        }

        private void Gr_GS_Video_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hidden keeps the button's layout space, so the tile does not shift as the pointer
            // moves in and out.
            br_GS_Video_delete.Visibility = Visibility.Hidden;
        }
    }

    public static class C_ScreenView
    {
        /// <summary>
        /// Horizontal device-pixel scale, 1 until InitScreenDPI runs; for example 1.5 on a 144-DPI
        /// display.
        /// </summary>
        internal static double ScreenDPI = 1;
        internal static double DisplayMulti = 0.798;




        public static void InitScreenDPI(Window In_Window)
        {
            // PresentationSource.FromVisual gives a value only once the window has a presentation
            // source, so this must be called after the window has been shown or its source has
            // been created.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }
        public static Size TransferWindowSize( Window In_Window, double Width, double Height)
        {
            // Each call sets the multiplier to 0.95 before using it, so the starting value of
            // 0.798 never reaches this calculation.
            DisplayMulti = 0.95;
            // Height is a design height for a 2160-pixel screen; with a 1040-high work area and
            // Height 1080, this gives 1040/2160*1080*0.95 = 494, and Width 1920 then gives about
            // 878.
            double v_heigth = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            double v_width = v_heigth * (Width / Height);

            // Too-wide results are shrunk to the work-area width, keeping the aspect ratio: design
            // 8000 by 1000 on a 1920 by 1040 area gives 457 high and 3659 wide, which becomes 1920
            // wide and 240 high.
            if(v_width > SystemParameters.WorkArea.Width)
            {
                double v_miltip = SystemParameters.WorkArea.Width / v_width;
                v_width = v_width * v_miltip;
                v_heigth = v_width / (Width / Height);
            }
            //視窗Size改變，並回傳 Size
            if(In_Window != null)
            {
                In_Window.Width = v_width;
                In_Window.Height = v_heigth;
            }
            return new Size(v_width, v_heigth);
        }
        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if(In_Window != null)
            {
                // Manual startup location is needed for WPF to use the Left and Top set below
                // instead of its own placement.
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // (0, 0) stands for "centre it"; a 878-wide window in a 1920-wide work area gets
                // Left (1920-878)/2 = 521.
                if(In_Left == 0 && In_Top ==0)
                {
                    if(!double.IsNaN(In_Window.ActualWidth) && !double.IsNaN(In_Window.ActualHeight))
                    {
                        //那改用螢幕解析度
                        In_Window.Left = (SystemParameters.WorkArea.Width - In_Window.ActualWidth) / 2;
                        In_Window.Top = (SystemParameters.WorkArea.Height - In_Window.ActualHeight) / 2;
                    }
                }
                else
                {
                    In_Window.Left = In_Left;
                    In_Window.Top = In_Top;

                }
            }
        }
    }
}
