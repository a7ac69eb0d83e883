/*
 * Three WPF controls share state through DataCenter._MEG_HMI. The first slider sends its integer
 * value to SetButtonBrightness once Set_FeedBack_CurValue has selected option 0. The second slider
 * seeks the video editor's media element while its thumb is dragged. It also hosts two draggable
 * Image markers whose pixel offsets on an 820-px track are divided by 800 and sent to
 * SetClipStartTime and SetClipEndTime, with an optional maximum span. The third control is one
 * tile in WrapPanelImgV: either an add button, or a preview of an image or AVI whose radio button
 * keeps one tile checked and tells the HMI which image to show.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;
using System.Windows.Media.Effects;
using CommonAPI;
using RGBController;
using System.IO.Compression;
using System.Windows.Input;
using System.Timers;
using System.Web.Script.Serialization;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using UC_Frontier;
using Newtonsoft.Json;
using System.Windows.Controls.Primitives;
using UC_Dynamic;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Slider_Style_MEG_HMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Slider_Style_MEG_HMI : UserControl
    {
        /// <summary>
        /// -1 selects no option, so FeedBack_CurValue does nothing until Set_FeedBack_CurValue is
        /// called.
        /// </summary>
        private int OptionIndex = -1;

        public UC_Slider_Style_MEG_HMI()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        /// <summary>
        /// Only index 0 has an action; any other index, including the default -1, is ignored.
        /// </summary>
        private void FeedBack_CurValue(int CurValue)
        {
            switch (OptionIndex)
            {
                case 0:
                    DataCenter._MEG_HMI.SetButtonBrightness(CurValue);
                    break;
            }
        }

        /// <summary>
        /// Slider coerces Value into Minimum..Maximum, so at the maximum the +1 has no effect but
        /// the value is still sent again.
        /// </summary>
        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value += 1;
            // Convert.ToInt32 rounds half to even: 2.5 becomes 2 and 3.5 becomes 4.
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value -= 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Every drag delta sends the current value, so brightness follows the thumb while it
        /// moves; DragCompleted sends the final value once more.
        /// </summary>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Setting the value here also pushes it through FeedBack_CurValue.
        /// </summary>
        public void SetFeedBackValue(int value){
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }
    }

    /// <summary>
    /// UC_Slider_Style_Video.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Slider_Style_Video : UserControl
    {
        private int OptionIndex = -1;

        /// <summary>
        /// Pointer position relative to `main`, captured at mouse down; MouseMove adds the
        /// pointer's later X offset to the marker's original left margin.
        /// </summary>
        private double Mouse_X = 0, Mouse_Y = 0;
        private double Margin_X_Original = 0, Margin_Y_Original = 0;
        /// <summary>
        /// Maximum span as a fraction of the track; 0 means the span is not limited.
        /// </summary>
        private double timeSpanRate = 0;
        /// <summary>
        /// IsLeftDown marks a drag in progress; IsOnStart or IsOnEnd says which marker it moves.
        /// </summary>
        private bool IsOnStart =false, IsOnEnd = false, IsLeftDown = false;

        public UC_Slider_Style_Video()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        /// <summary>
        /// Case 0 has an empty body, so the slider reaches the video only through the Position set
        /// in Thumb_DragDelta.
        /// </summary>
        private void FeedBack_CurValue(int CurValue)
        {
            switch (OptionIndex)
            {
                case 0:
                    break;
            }
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value += 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value -= 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Playback is paused and isSeekingMedia is set for the length of the drag;
        /// Thumb_DragCompleted clears the flag.
        /// </summary>
        private void Thumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            DataCenter._MEG_HMI.VideoEditor.mediaElement_Input.Pause();
            DataCenter._MEG_HMI.VideoEditor.isSeekingMedia = true;
        }

        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

            // The slider value is used as seconds: 12.4 seeks to 12.4 s.
            DataCenter._MEG_HMI.VideoEditor.mediaElement_Input.Position = TimeSpan.FromSeconds(_slider.Value);
        }

        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

            // isSeekingMedia is cleared only when a source is loaded; with no source it stays true
            // after the drag.
            if (DataCenter._MEG_HMI.VideoEditor.mediaElement_Input.Source != null)
            {
                DataCenter._MEG_HMI.VideoEditor.isSeekingMedia = false;
            }
        }

        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Ends a marker drag on left release and restores the transparent background that mouse
        /// down replaced.
        /// </summary>
        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (IsLeftDown && e.LeftButton == MouseButtonState.Released)
            {
                IsLeftDown = false;
                IsOnStart = false;
                IsOnEnd = false;
                this.Background = Brushes.Transparent;
            }
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            double _WidthMoving = 0d;
            double _Second = 0d;

            if (IsLeftDown)
            {
                // New left = margin at mouse down + pointer shift, e.g. 100 + (350 − 300) = 150.
                _WidthMoving = Margin_X_Original + (e.GetPosition(this.main).X - Mouse_X);
                _Second = 0d;

                // Start marker is held within 0 .. end − 22, so the markers stay at least 22 px
                // apart.
                if (IsOnStart)
                {
                    if (_WidthMoving < 0)
                    {
                        _WidthMoving = 0;
                    }
                    else if (_WidthMoving > _end.Margin.Left - 22)
                    {
                        _WidthMoving = _end.Margin.Left - 22;
                    }

                    // The start mask gets width left − 20 only when that is positive; otherwise
                    // its previous width is kept.
                    if ((_WidthMoving - 20) > 0)
                    {
                        startMask.Width = _WidthMoving - 20;
                    }

                    // Start fraction is left / 800: a left of 150 gives 0.1875.
                    _Second = (_WidthMoving) / 800d;

                    _start.Margin = new Thickness(_WidthMoving, Margin_Y_Original, 0, 0);

                    DataCenter._MEG_HMI.VideoEditor.SetClipStartTime(_Second);

                    // With a span limit, if the start moves far enough from the end to exceed 820
                    // × rate px, the end is pulled along to exactly that distance and its time set
                    // to start + rate. With rate 0.25 the limit is 205 px.
                    if (timeSpanRate > 0)
                    {
                        if (_end.Margin.Left - _start.Margin.Left > 820 * timeSpanRate)
                        {
                            _end.Margin = new Thickness(_WidthMoving + (820 * timeSpanRate), 9, 0, 0);
                            DataCenter._MEG_HMI.VideoEditor.SetClipEndTime(_Second + timeSpanRate);
                        }
                    }
                }

                if (IsOnEnd)
                {
                    // End marker is held within start + 22 .. 820.
                    if (_WidthMoving < _start.Margin.Left + 22)
                    {
                        _WidthMoving = _start.Margin.Left + 22;
                    }
                    else if (_WidthMoving > 820)
                    {
                        _WidthMoving = 820;
                    }

                    // The end mask starts 20 px right of the marker and spans 800 − left; it is
                    // not updated when left + 20 reaches 820.
                    if ((_WidthMoving + 20) < 820)
                    {
                        endMask.Margin = new Thickness(_WidthMoving + 20, 0, 0, 0);
                        endMask.Width = 800 - _WidthMoving;
                    }

                    // End fraction subtracts the 20-px offset: left 420 gives 0.5, left 820 gives
                    // 1.0.
                    _Second = (_WidthMoving - 20) / 800d;

                    _end.Margin = new Thickness(_WidthMoving, Margin_Y_Original, 0, 0);

                    DataCenter._MEG_HMI.VideoEditor.SetClipEndTime(_Second);

                    // The start is pulled along in the same way when the end moves past the span
                    // limit, with time end − rate.
                    if (timeSpanRate > 0)
                    {
                        if (_end.Margin.Left - _start.Margin.Left > 820 * timeSpanRate)
                        {
                            _start.Margin = new Thickness(_WidthMoving - (820 * timeSpanRate), 9, 0, 0);
                            DataCenter._MEG_HMI.VideoEditor.SetClipStartTime(_Second - timeSpanRate);
                        }
                    }

                    // Recomputed here because the span rule may have moved the start; below 20 px
                    // the mask is hidden with width 0.
                    if (_start.Margin.Left >= 20)
                    {
                        startMask.Width = _start.Margin.Left - 20;
                    }
                    else
                    {
                        startMask.Width = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the span limit and places the end marker at 820 × rate, e.g. 0.5 puts it at 410
        /// px; SetClipEndTime receives the rate and total seconds.
        /// </summary>
        public void Set_EditVedioSpanRate(double TimeSpanRate, double totalSeconds)
        {
            this.timeSpanRate = TimeSpanRate;
            _end.Margin = new Thickness(820 * timeSpanRate, 9, 0, 0);
            DataCenter._MEG_HMI.VideoEditor.SetClipEndTime(timeSpanRate, totalSeconds);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the control cancels any drag, with the same reset as mouse-up.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            IsLeftDown = false;
            IsOnStart = false;
            IsOnEnd = false;
            this.Background = Brushes.Transparent;
        }

        /// <summary>
        /// _start is checked first, so it wins if both markers are under the pointer.
        /// </summary>
        private void _mark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                IsLeftDown = true;

                if (_start.IsMouseOver)
                    IsOnStart = true;
                else if (_end.IsMouseOver)
                    IsOnEnd = true;

                //Only register MouseDown event
                this.Background = new SolidColorBrush(Color.FromArgb(0x01, 0x00, 0x00, 0x00));

                // Taken relative to `main`, the same element MouseMove measures against, so the
                // offset stays consistent.
                Mouse_X = e.GetPosition(this.main).X;
                Mouse_Y = e.GetPosition(this.main).Y;

                // The handler expects sender to be an Image; any other sender makes the `as` cast
                // null and the Margin read throws.
                Margin_X_Original = (sender as Image).Margin.Left;
                Margin_Y_Original = (sender as Image).Margin.Top;
            }
        }

        /// <summary>
        /// Puts the markers back at 0 and 820; masks and clip times are left unchanged.
        /// </summary>
        public void SetTimePointToDefault()
        {
            _start.Margin = new Thickness(0, 9, 0, 0);
            _end.Margin = new Thickness(820, 9, 0, 0);
        }

        /// <summary>
        /// Longer than 100 s, the end goes to 100/totalSec of the 800-px track plus 20: 200 s gives
        /// 0.5 and a left of 420. Otherwise it stays at 820.
        /// </summary>
        public void SetEndTimePoint(double totalSec)
        {
            if (totalSec > 100)
            {
                double step = 100 / totalSec;
                _end.Margin = new Thickness((step * 800) + 20, 9, 0, 0);
            }
            else
            {
                _end.Margin = new Thickness(820, 9, 0, 0);
            }
        }

        /// <summary>
        /// The four mouse enter/leave handlers swap the marker image between its hover and normal
        /// pictures.
        /// </summary>
        private void _start_MouseEnter(object sender, MouseEventArgs e)
        {
            _start.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/ic_coreliquid_s_videocropleft_over.png"));
        }

        private void _start_MouseLeave(object sender, MouseEventArgs e)
        {
            _start.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/ic_coreliquid_s_videocropleft_nor.png"));
        }

        private void _end_MouseEnter(object sender, MouseEventArgs e)
        {
            _end.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/ic_coreliquid_s_videocropright_over.png"));
        }

        private void _end_MouseLeave(object sender, MouseEventArgs e)
        {
            _end.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/ic_coreliquid_s_videocropright_nor.png"));
        }
    }

    /// <summary>
    /// UserControl_ImageVideoV.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_ImageVideoV : UserControl
    {
        public int Index = 0; //index of rdbutton, 0 to GifMaxCount-1
        public string Type = ""; //Image, Video, Flash Beat, Music, Effect/ Keyframe, MusicTrak
        public bool IsAdd = false; //user can click this to add image, video ...
        public bool IsDefault = true; //default or user 

        public string FilePath = "";
        public string FileFormat = ""; //bmp, avi, ieffect ...

        /// <summary>
        /// These fields are set only for Image indexes 1–6; the default branch uses locals with the
        /// same names.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage();
        private System.IO.FileStream fs = null;
        /// <summary>
        /// Per-instance guard that stops RdbFrame_Checked from re-entering when it sets IsChecked
        /// itself.
        /// </summary>
        private bool bCheckedEvent = true;

        public UserControl_ImageVideoV(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();

            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;

            IsDefault = _IsDefault;

            FilePath = _FilePath;
            FileFormat = _FileFormat;

            // GIF, AVI and MP4 are shown as they are; any other format, including empty, shows
            // "BMP/JPG".
            switch (FileFormat)
            {
                case "GIF":
                case "AVI":
                case "MP4":
                    FileEXT_Text.Text = FileFormat;
                    break;
                default:
                    FileEXT_Text.Text = "BMP/JPG";
                    break;
            }

            // An add tile shows only the add button and rectBack; other tiles show the preview and
            // radio button.
            ImgView.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;

            ButtonAdd.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;

            rectBack.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;

            // The video view stays hidden unless an AVI user item replaces the image view.
            VideoView.Visibility = Visibility.Hidden;

            switch (Type)
            {
                case "Image":
                    switch (Index)
                    {
                        case 0: //Image Off

                            break;
                        case 1: //Image 1
                        case 2: //Image 2
                        case 3: //Image 3
                        case 4: //Image 4
                        case 5: //Image 5
                        case 6: //Image 6
                            // CacheOption.OnLoad decodes the whole bitmap in EndInit, so the
                            // stream can be closed at once and the file is not kept open.
                            if (System.IO.File.Exists(FilePath))
                            {
                                fs = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                                img = new System.Windows.Media.Imaging.BitmapImage();
                                img.BeginInit();
                                img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                img.StreamSource = fs;
                                img.EndInit();
                                ImgView.Source = img;
                                fs.Close();
                            }
                            break;
                        // Indexes outside 0–6 are user items, loaded as video when the format is
                        // AVI and as a bitmap otherwise.
                        default:
                            if (System.IO.File.Exists(FilePath))
                            {
                                switch (FileFormat)
                                {
                                    case "AVI":
                                        ImgView.Visibility = Visibility.Hidden;
                                        VideoView.Visibility = Visibility.Visible;
                                        // Play, a 10 ms Thread.Sleep on the calling thread, then
                                        // Pause.
                                        VideoView.Close();
                                        VideoView.Source = new Uri(FilePath);
                                        VideoView.Play();
                                        System.Threading.Thread.Sleep(10);
                                        VideoView.Pause();
                                        break;
                                    default:
                                        System.IO.FileStream fs = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                                        System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage();
                                        img.BeginInit();
                                        img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                        img.StreamSource = fs;
                                        img.EndInit();
                                        ImgView.Source = img;
                                        fs.Close();
                                        break;
                                }
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Add tiles pass the "V" group to CheckImageFiles for Image tiles; other types do nothing.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            //add by btn
            switch (Type)
            {
                case "Image":
                    DataCenter._MEG_HMI.CheckImageFiles("V");
                    break;
            }
        }

        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            if(bCheckedEvent)
            {
                bCheckedEvent = false;

                // Set before the radio buttons change; its reading is elsewhere.
                DataCenter._MEG_HMI.bEditCheck = true; //default profile or change svgeft and resync the setting, don't do apply setting

                switch (Type)
                {
                    case "Image":
                        // Starting at 1, child 0 is never unchecked here. Every child is cast to
                        // UserControl_ImageVideoV, and Index must equal the tile's position in
                        // WrapPanelImgV.
                        for (int i = 1; i < DataCenter._MEG_HMI.WrapPanelImgV.Children.Count; i++)
                        {
                            (DataCenter._MEG_HMI.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        }

                        //assign the current checked
                        (DataCenter._MEG_HMI.WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;

                        // The selection is stored before anything is shown.
                        DataCenter._MEG_HMI.CurrentGifIndex = Index;

                        // 0 shows nothing, 1–6 call ShowDefaultImage, and any other index calls
                        // ShowUserImage with this tile's format and path.
                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                                DataCenter._MEG_HMI.ShowDefaultImage();
                                break;
                            default:
                                DataCenter._MEG_HMI.ShowUserImage("V", Index, FileFormat, FilePath);
                                break;
                        }

                        break;
                }

                // Restored only at the end; an exception above leaves it false and later checks on
                // this tile are ignored.
                bCheckedEvent = true;
            }
        }

        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Default tiles have no delete popup.
            if (IsDefault)
                return;

            // For indexes 5, 11, 17 and so on the popup is moved 287 px left; other indexes keep
            // their offset.
            switch (Index % 6)
            {
                case 5:
                    popDelete.HorizontalOffset = -287;
                    break;
            }

            // The delete button gets the tile's type, group, index and path before the popup
            // opens.
            btnDelete.SetPara(Type, "V", Index, FilePath);

            popDelete.IsOpen = true;
        }

        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }

        /// <summary>
        /// The format label is visible only while the pointer is over the radio button.
        /// </summary>
        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Visible;
        }

        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Hidden;
        }

    }
}
