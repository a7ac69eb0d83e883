/*
 * Builds one horizontal thumbnail tile for an image or video list. The constructor stores the
 * tile's settings and shows either an add button or a preview. For an existing "Image" file it
 * loads the preview; for an MP4 it grabs a frame through MediaPlayer and also writes that frame as
 * a JPEG to targetPath. Selecting the tile's radio button unchecks the other tiles in the main
 * window's WrapPanelImgH, checks its own tile and passes its index, format and path to the upload
 * view's ShowUserImage. A right click opens a delete popup for non-default tiles, and hovering
 * shows the format label.
 */
using CommonAPI;
using CS_CommonAPI;
using CS_CommonAPI.DataDefine;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Input;
using System.Windows.Resources;
using System.Threading;

namespace UC_Dynamic
{
    public partial class UserControl_ImageVideoH : UserControl
    {
        //------------------------------------------------------------------User Define Value_Start
        public int Index = 0;                               //Index
        public string Type = "";                            //video / image / banner
        public bool IsAdd = false;
        public bool IsDefault = true;
        public string FilePath = "";
        public string FileFormat = "";                      //GIF / JPG / BMP
        /// <summary>
        /// Fixed location for the captured video frame. FileMode.Create below overwrites it, so
        /// every MP4 tile writes the same file.
        /// </summary>
        public string targetPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\\PELRAVEL\\PELRAVEL Center\\Case\\Video\\thumbnail.jpg";
        /// <summary>
        /// Re-entrancy guard for RdbFrame_Checked. It is cleared while that handler sets IsChecked
        /// on other tiles, so the Checked events those writes raise do nothing.
        /// </summary>
        private bool bCheckedEvent = true;
        //------------------------------------------------------------------User Define Value_End

        public UserControl_ImageVideoH(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();

            //UI value set
            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath;
            FileFormat = _FileFormat;

            // Only "GIF" and "MP4" are shown as they are; any other value, including the empty
            // default, is labelled "BMP/JPG".
            switch (FileFormat)
            {
                case "GIF":
                case "MP4":
                    FileEXT_Text.Text = FileFormat;
                    break;
                default:
                    FileEXT_Text.Text = "BMP/JPG";
                    break;
            }

            // Add tiles show only the add button and its backing rectangle, while other tiles show
            // the preview and the selectable frame. The video view starts hidden in both cases.
            ImgView.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            ButtonAdd.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
            rectBack.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
            VideoView.Visibility = Visibility.Collapsed;
            //UI value set

            switch (Type)
            {
                case "Image":
                    //image path

                    if (File.Exists(FilePath))
                    {
                        switch (FileFormat)
                        {
                            case "MP4":
                                ImgView.Visibility = Visibility.Visible;
                                VideoView.Visibility = Visibility.Collapsed;

                                // Muted, with scrubbing enabled so a paused player still renders a
                                // frame. The sleep gives Open time to load the media before the
                                // pause, and the frame drawn below is whatever the player shows at
                                // that moment.
                                var player = new MediaPlayer { Volume = 0, ScrubbingEnabled = true };
                                player.Open(new Uri(FilePath));
                                Thread.Sleep(400);
                                player.Pause();


                                // Renders the video frame into a 300x180 bitmap at 96 DPI, then
                                // encodes it as JPEG into memory.
                                var rtb = new RenderTargetBitmap(300, 180, 96, 96, PixelFormats.Pbgra32);
                                var dv = new DrawingVisual();
                                using (var ctx = dv.RenderOpen())
                                {
                                    ctx.DrawVideo(player, new Rect(0, 0, 300, 180));
                                }
                                rtb.Render(dv);

                                var thumb = BitmapFrame.Create(rtb).GetCurrentValueAsFrozen() as BitmapFrame;
                                var encoder = new JpegBitmapEncoder();
                                encoder.Frames.Add(thumb);
                                var stream = new MemoryStream();
                                encoder.Save(stream);
                                stream.Seek(0, SeekOrigin.Begin);
                                // OnLoad decodes the whole stream during EndInit, so the preview
                                // no longer needs the stream when it is later read and closed.
                                BitmapImage bmp = new BitmapImage();
                                bmp.BeginInit();
                                bmp.CacheOption = BitmapCacheOption.OnLoad;  //이미지 원본 없을 시 출력 
                                bmp.StreamSource = stream;
                                bmp.EndInit();

                                ImgView.Source = bmp;

                                //파일 저장하기
                                stream.Seek(0, SeekOrigin.Begin);
                                // The stream is rewound first so the file gets the full JPEG. Its
                                // whole length is read into one array and written in a single
                                // call.
                                using (var wStream = new FileStream(targetPath, FileMode.Create, FileAccess.Write))
                                {
                                    byte[] data = new byte[stream.Length];
                                    stream.Read(data, 0, (int)stream.Length);
                                    wStream.Write(data, 0, data.Length);
                                    stream.Close();
                                }

                                // Closed only after the frame has been rendered, shown and saved.
                                player.Close();
                                break;
                            default:
                                // The file is opened read-only; closing it right after
                                // EndInit is fine only because OnLoad already pulled all bytes.
                                var fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                                BitmapImage src = new BitmapImage();

                                src.BeginInit();
                                src.CacheOption = BitmapCacheOption.OnLoad;  //이미지 원본 없을 시 출력 
                                src.StreamSource = fileStream;
                                src.EndInit();

                                ImgView.Source = src;
                                fileStream.Close();
                                break;
                        }
                    }
                    break;
                case "Banner":
                    break;
                case "Video":
                    break;
                default:
                    break;
            }
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            if (bCheckedEvent)
            {
                bCheckedEvent = false;
                //check all radio button
                switch (Type)
                {
                    case "Image":
                        // Starts at child 1, so child 0 of the panel is never unchecked here. Each
                        // child from index 1 on must be a UserControl_ImageVideoH, because the
                        // as-cast result is used directly. Index also serves as this tile's
                        // position in the panel, so it must match the child order.
                        for (int i = 1; i < MainData.main_window.UploadVideo.WrapPanelImgH.Children.Count; i++)
                        {
                            (MainData.main_window.UploadVideo.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        }
                        //check image radio button
                        (MainData.main_window.UploadVideo.WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                        //update file image gif
                        MainData.main_window.UploadVideo.CurrentGifIndex = Index;
                        // Every index takes the default branch, so the upload view always receives
                        // "H" together with this tile's index, format and path.
                        switch (Index)
                        {
                            default:
                                MainData.main_window.UploadVideo.ShowUserImage("H", Index, FileFormat, FilePath);
                                break;
                        }
                        break;
                    case "Banner":
                        {
                            break;
                        }
                    default:
                        break;
                }
                // Restored only after all IsChecked writes, so the next user click is handled
                // again.
                bCheckedEvent = true;
               
            }
        }

        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Default tiles cannot be deleted, so no popup opens for them.
            if (IsDefault) return;

            // The delete button receives the tile type, "H", the index and the path before the
            // popup opens. CloseDeleteBtn hides the popup again.
            btnDelete.SetPara(Type, "H", Index, FilePath);
            popDelete.IsOpen = true;
        }

        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }
        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Visible;
        }

        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Collapsed;
        }
    }
}
