/*
 * Shows one tile in the image list held by DataCenter._MEG_HMI.WrapPanelImgV. An add tile only
 * calls CheckImageFiles, while other tiles show a preview of an image or AVI file with a radio
 * button. The constructor chooses the visible parts and, for image tiles, loads the preview.
 * Checking the radio button makes this tile the only checked one in the panel and tells the host
 * which image to show. Right-clicking a non-default tile opens a delete popup.
 */
#define DEBUG
using GongSolutions.Wpf.DragDrop;
using RawInput_dll;
using SharpDX.XInput;
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using static System.Net.Mime.MediaTypeNames;
#pragma warning disable 1591

namespace UC_Gaming_Gear
{
    public partial class UserControl_ImageVideoV : UserControl
    {
        public string Type = "";
        /// <summary>
        /// Index decides loading and display: 0 loads nothing, 1 to 6 load a bitmap and select the
        /// default image, and higher indices handle user files.
        /// </summary>
        public int Index = 0;
        public bool IsAdd = false;
        /// <summary>
        /// Tiles with IsDefault set never open the delete popup.
        /// </summary>
        public bool IsDefault = true;
        public string FilePath = "";
        public string FileFormat = "";
        /// <summary>
        /// Blocks re-entry into RdbFrame_Checked while that handler sets IsChecked on tiles.
        /// </summary>
        private bool bCheckedEvent = true;

        private FileStream fs;
        private BitmapImage img= new BitmapImage();

        public UserControl_ImageVideoV(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "" )
        {
            InitializeComponent();

            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath;
            FileFormat = _FileFormat;

            // Only GIF, AVI and MP4 are shown as given; every other format, including the empty
            // default, shows "BMP/JPG".
            switch(FileFormat)
            {
                case "GIF":
                    FileEXT_Text.Text = FileFormat;
                    break;
                case "AVI":
                    FileEXT_Text.Text = FileFormat;
                    break;
                case "MP4":
                    FileEXT_Text.Text = FileFormat;
                    break;
                default:
                    FileEXT_Text.Text = "BMP/JPG";
                    break;
            }

            // An add tile shows only the button and its background, and other tiles show the image
            // and radio button. The video view stays collapsed unless an AVI file is loaded.
            ImgView.Visibility = (IsAdd) ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = (IsAdd) ? Visibility.Collapsed : Visibility.Visible;
            ButtonAdd.Visibility = (IsAdd) ? Visibility.Visible : Visibility.Collapsed;
            rectBack.Visibility = (IsAdd) ? Visibility.Visible : Visibility.Collapsed;
            VideoView.Visibility = Visibility.Collapsed;

            if (Type == "Image")
            {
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
                        // A missing file is skipped, leaving the preview empty.
                        if (File.Exists(FilePath))
                        {

                            fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                            img = new BitmapImage();
                            img.BeginInit();
                            // OnLoad makes EndInit read the whole image into memory, so the stream
                            // can be closed straight after without losing the picture.
                            img.CacheOption = BitmapCacheOption.OnLoad;
                            img.StreamSource = fs;
                            img.EndInit();
                            ImgView.Source = img;
                            fs.Close();
                        }
                        break;

                    default:

                        if (File.Exists(FilePath))
                        {
                            // AVI files go to the video view, which starts and then pauses after
                            // blocking the calling thread for 10 ms.
                            if(FileFormat == "AVI")
                            {
                                ImgView.Visibility = Visibility.Collapsed;
                                VideoView.Visibility = Visibility.Visible;
                                VideoView.Close();
                                VideoView.Source = new Uri(FilePath);
                                VideoView.Play();
                                Thread.Sleep(10);
                                VideoView.Pause();
                            }
                            else
                            {
                                // Same in-memory load as above, into local variables.
                                var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                                var img = new BitmapImage();
                                img.BeginInit();
                                img.CacheOption = BitmapCacheOption.OnLoad;
                                img.StreamSource = fs;
                                img.EndInit();
                                ImgView.Source = img;
                                fs.Close();
                            }
                        }
                        break;
                }
            }
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (Type == "Image")
            {
                DataCenter._MEG_HMI.CheckImageFiles("V");
            }
        }

        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            // The loop clears every tile from position 1 onward and then checks the tile at this
            // tile's Index. This depends on Index matching the tile's position in WrapPanelImgV.
            // Indices 1 to 6 show the default image, and higher ones pass their format and path to
            // ShowUserImage with "V".
            if (bCheckedEvent)
            {
                bCheckedEvent = false;

                DataCenter._MEG_HMI.bEditCheck = true;

                int i = 1;

                if (Type == "Image")
                {
                    for (i = 1; i < DataCenter._MEG_HMI.WrapPanelImgV.Children.Count; i++)
                    {
                        (DataCenter._MEG_HMI.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                    }
                    (DataCenter._MEG_HMI.WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;

                    DataCenter._MEG_HMI.CurrentGifIndex = Index;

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
                }

                bCheckedEvent = true;
            }
        }

        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsDefault) return;

            // For Index 5, 11, 17 and so on, the popup is shifted 287 to the left before opening.
            if (Index % 6 == 5)
            {
                popDelete.HorizontalOffset = -287;
            }

            // The delete button receives the type, "V", the index and the path of this tile.
            btnDelete.SetPara(Type, "V", Index, FilePath);

            popDelete.IsOpen = true;
        }

        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }

        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            // The format badge shows only while the pointer is over the radio button.
            FileEXT.Visibility = Visibility.Visible;
        }

        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Collapsed;
        }
    }
}
