/*
 * Builds one tile of a horizontal image and video picker. The constructor sets the format label
 * and shows either an add button or a preview. For an existing file it loads that preview, drawing
 * a frame of an MP4 into a 300 × 180 JPEG that is also saved as a thumbnail for the main window.
 * Selecting a tile's radio button unchecks the other tiles in
 * MainData.main_window.UploadVideo.WrapPanelImgH, records the tile's Index as CurrentGifIndex and
 * asks UploadVideo to show its file. Right-clicking a non-default tile opens a delete popup, and
 * hovering shows the format label.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Case
{
    /// <summary>
    ///  UserControl_ImageVideoH.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_ImageVideoH : UserControl
    {
        /// <summary>
        /// Position of this tile among WrapPanelImgH's children; RdbFrame_Checked looks the tile up
        /// by it, so the two must match.
        /// </summary>
        public int Index;
        /// <summary>
        /// Only "Image" tiles load a preview and react to selection; "Banner" and any other value
        /// do nothing.
        /// </summary>
        public string Type = "";
        public bool IsAdd = false;//是否為加入
        public bool IsDefault = true; //是否為預設圖
        public string FilePath = "";
        public string FileFormat = "";
        /// <summary>
        /// First place the MP4 thumbnail is written; a failed write switches this field to a
        /// per-user subfolder named by the current Windows account's SID.
        /// </summary>
        public string targetPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Case\Video\thumbnail.jpg";

        public UserControl_ImageVideoH(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();
            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath; //自訂檔案位置
            FileFormat = _FileFormat;

            // Label text: GIF and MP4 as given, and any other format, including an empty one, as
            // BMP/JPG.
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

            // An add tile shows only the add button on its blue square; any other tile shows the
            // preview and the radio button.
            ImgView.Visibility = (IsAdd) ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = (IsAdd) ? Visibility.Collapsed : Visibility.Visible;
            ButtonAdd.Visibility = (IsAdd) ? Visibility.Visible : Visibility.Collapsed;

            rectBack.Visibility = (IsAdd) ? Visibility.Visible : Visibility.Collapsed;//加號方塊 藍色

            VideoView.Visibility = Visibility.Collapsed;

            // Only Image tiles whose file exists get a preview; a missing file or a Banner tile
            // leaves the image empty.
            switch (Type)
            {
                case "Image":
                    switch (Index)
                    {
                        // Every Index takes this same branch.
                        default:
                            if (File.Exists(FilePath))
                            {
                                if (FileFormat == "MP4")
                                {
                                    ImgView.Visibility = Visibility.Visible;
                                    VideoView.Visibility = Visibility.Collapsed;

                                    // The player is muted and opened, the calling thread is
                                    // blocked for 400 ms, and playback is paused; ScrubbingEnabled
                                    // lets a paused MediaPlayer still present a frame to draw.
                                    var player = new MediaPlayer { Volume = 0, ScrubbingEnabled = true };
                                    player.Open(new Uri(FilePath));
                                    System.Threading.Thread.Sleep(400);
                                    player.Pause();

                                    // The current frame is drawn stretched into a 300 × 180, 96
                                    // dpi bitmap, whatever the video's aspect ratio.
                                    RenderTargetBitmap rtb = new RenderTargetBitmap(300, 180, 96, 96, PixelFormats.Pbgra32);
                                    DrawingVisual dv = new DrawingVisual();

                                    using (DrawingContext dc = dv.RenderOpen())
                                    {
                                        dc.DrawVideo(player, new Rect(0, 0, 300, 180));
                                    }

                                    rtb.Render(dv);
                                    var duration = player.NaturalDuration;

                                    // The rendered frame is frozen and JPEG-encoded into memory;
                                    // the same bytes feed the on-screen preview and the thumbnail
                                    // file.
                                    BitmapFrame frame = BitmapFrame.Create(rtb).GetCurrentValueAsFrozen() as BitmapFrame;
                                    JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder();
                                    
                                    jpegEncoder.Frames.Add(frame);

                                    MemoryStream stream = new MemoryStream();
                                    jpegEncoder.Save(stream);
                                    stream.Seek(0, SeekOrigin.Begin);
                                    var thumbImage = new BitmapImage();
                                    thumbImage.BeginInit();
                                    // OnLoad decodes the whole stream during EndInit, so the
                                    // preview stays valid after the stream is closed.
                                    thumbImage.CacheOption = BitmapCacheOption.OnLoad;
                                    thumbImage.StreamSource = stream;
                                    thumbImage.EndInit();

                                    ImgView.Source = thumbImage;
                                    // Rewinding lets the write below copy the JPEG from its first
                                    // byte.
                                    stream.Seek(0, SeekOrigin.Begin);

                                    try
                                    {
                                        // FileMode.Create overwrites any earlier thumbnail;
                                        // thumbnailPath is updated only after the write succeeds.
                                        using (System.IO.FileStream sourceStream = new System.IO.FileStream(targetPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                                        {
                                            byte[] byteArray = new byte[stream.Length];
                                            stream.Read(byteArray, 0, (int)stream.Length);
                                            sourceStream.Write(byteArray, 0, byteArray.Length);
                                            stream.Close();
                                        }

                                        MainData.main_window.thumbnailPath = targetPath;
                                        Log.RecordLogWriter("Create thumbnail success.", false);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.RecordLogWriter("Creat thumbnail fail. " + ex.Message, true);
                                       

                                        // On failure the thumbnail goes to a subfolder named by
                                        // the current user's SID, and targetPath keeps that path
                                        // for this tile.
                                        WindowsIdentity identity = null;
                                        identity = WindowsIdentity.GetCurrent();                                         
                                        string folderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                             @"\MSI\PELRAVEL Center\Case\Video\" + identity.User.Value + @"\";
                                        if (!File.Exists(folderPath))
                                        {
                                            Directory.CreateDirectory(folderPath);
                                        }
                                        targetPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Case\Video\" + identity.User.Value +  @"\thumbnail.jpg";
                                        try
                                        {
                                            using (System.IO.FileStream sourceStream = new System.IO.FileStream(targetPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                                            {
                                                byte[] byteArray = new byte[stream.Length];
                                                stream.Read(byteArray, 0, (int)stream.Length);
                                                sourceStream.Write(byteArray, 0, byteArray.Length);
                                                stream.Close();
                                            }

                                            MainData.main_window.thumbnailPath = targetPath;
                                            Log.RecordLogWriter("Create new user thumbnail success.", false);
                                        }
                                        catch (Exception ex2)
                                        {
                                            // If the fallback fails too, only a log entry is
                                            // written and thumbnailPath is not changed.
                                            Log.RecordLogWriter("Create thumbnail fail(2). " + ex2.Message, true);
                                        }
                                        
                                    }                                   
                                    
                                    // The player is closed after the write attempts.
                                    player.Close();
                                }
                                else
                                {
                                    // The file is opened for reading only, so a read-only file
                                    // or one another process reads still opens; OnLoad reads it
                                    // fully before the close.
                                    FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                                    BitmapImage msp = new BitmapImage();
                                    msp.BeginInit();
                                    msp.CacheOption = BitmapCacheOption.OnLoad;
                                    msp.StreamSource = fs;
                                    msp.EndInit();
                                    ImgView.Source = msp;
                                    fs.Close();
                                }
                            }


                            break;
                    }
                    break;
                case "Banner":

                    break;
            }

        }


        //按load時執行
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            switch (Type)
            {
                case "Image":


                    break;
                case "Banner":


                    break;
            }
        }

        /// <summary>
        /// Guards RdbFrame_Checked against re-entry: setting IsChecked to true inside it raises
        /// Checked again on this tile, and the false flag turns that call away.
        /// </summary>
        private bool bCheckedEvent = true;
        //按下單選框時執行
        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            if (bCheckedEvent)
            {
                bCheckedEvent = false;
                switch (Type)
                {
                    case "Image":
                        // Unchecks tiles from panel position 1 on, leaving child 0 as it is, then
                        // re-checks this tile by Index; each child must be a
                        // UserControl_ImageVideoH.
                        for (int i = 1; i < MainData.main_window.UploadVideo.WrapPanelImgH.Children.Count; i++)
                            (MainData.main_window.UploadVideo.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;//禁用當前選擇可能會套用到舊的option
                        (MainData.main_window.UploadVideo.WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;//重新選擇
                        // CurrentGifIndex is stored before ShowUserImage receives "H", Index,
                        // format and path.
                        MainData.main_window.UploadVideo.CurrentGifIndex = Index;
                        switch (Index)
                        {
                            default:
                                MainData.main_window.UploadVideo.ShowUserImage("H", Index, FileFormat, FilePath);
                                break;
                        }
                        break;
                    case "Banner":

                        break;
                }
                bCheckedEvent = true;
            }
        }

        //滑鼠右鍵按下刪除自訂項目
        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Default tiles cannot be deleted; others pass type, "H", Index and path to the delete
            // button before its popup opens.
            if (IsDefault) return;//預設圖拒絕使用右鍵
            btnDelete.SetPara(Type, "H", Index, FilePath);
            popDelete.IsOpen = true;
        }
        public void CloseDeleteBtn()
        {
            // Closes the delete popup that a right-click opened, for callers outside this tile.
            popDelete.IsOpen = false;
        }

        //滑鼠移入
        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            // The format label is shown only while the pointer is over the radio button.
            FileEXT.Visibility = Visibility.Visible;
        }

        //滑鼠移出
        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Collapsed;
        }
    }
}
