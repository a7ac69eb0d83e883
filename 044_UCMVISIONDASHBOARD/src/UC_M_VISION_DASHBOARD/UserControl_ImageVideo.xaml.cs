using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// One tile of the panel's image or banner list, for one screen direction: tile 0 adds a file,
    /// tiles 1 to 6 are the built-in ones, later tiles are the user's files. Checking a tile makes
    /// it the panel's current image or banner and shows it in the preview; a right click on a
    /// user tile offers to delete it.
    /// </summary>
    public partial class UserControl_ImageVideo : UserControl
    {
        public int Index = 0;
        public string Type = "";
        public bool IsAdd = false;
        public bool IsDefault = true;
        public string FilePath = "";
        public string FileFormat = "";
        /// <summary>"V" or "H", the screen direction of the list the tile is in.</summary>
        private readonly string Direction;

        public UserControl_ImageVideo(string _Direction, int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();
            Direction = _Direction;
            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FileFormat = _FileFormat;
            FilePath = _FilePath;

            // One choice per list: the group is the list's type and direction.
            rdbFrame.GroupName = Type + Direction;
            rdbFrame.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            ButtonAdd.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
            if (IsDefault)
                rdbFrame.Content = Index;
            else if (FileFormat != "AVI" && File.Exists(FilePath))
            {
                // Decoded at once, so the file is not held open (a GIF shows its first frame).
                try
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri(FilePath);
                    bitmap.EndInit();
                    ImgView.Source = bitmap;
                }
                catch
                {
                }
            }
            else
                rdbFrame.Content = Path.GetFileName(FilePath);
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (Type == "Image")
                MainData.Panel_OLED3.CheckImageFiles(Direction);
            else if (Type == "Banner")
                MainData.Panel_OLED3.CheckBannerFiles(Direction);
        }

        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            UC_Panel_OLED3 panel = MainData.Panel_OLED3;
            if (Type == "Image")
            {
                panel.CurrentGifIndex = Index;
                if (IsDefault)
                    panel.ShowDefaultImage();
                else
                    panel.ShowUserImage(Direction, Index, FileFormat, FilePath);
            }
            else if (Type == "Banner")
            {
                panel.CurrentBannerIndex = Index;
                if (IsDefault)
                    panel.ShowDefaultBanner();
                else
                    panel.ShowUserBanner(Direction, Index, FileFormat, FilePath);
            }
        }

        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsDefault)
                popDelete.IsOpen = true;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_OLED3.Button_ProfileDelete_Click(Type, Direction, Index, FilePath);
        }
    }

    /// <summary>A tile of a portrait (vertical) list.</summary>
    public class UserControl_ImageVideoV : UserControl_ImageVideo
    {
        public UserControl_ImageVideoV(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
            : base("V", _Index, _Type, _IsAdd, _IsDefault, _FileFormat, _FilePath)
        {
        }
    }

    /// <summary>A tile of a landscape (horizontal) list.</summary>
    public class UserControl_ImageVideoH : UserControl_ImageVideo
    {
        public UserControl_ImageVideoH(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
            : base("H", _Index, _Type, _IsAdd, _IsDefault, _FileFormat, _FilePath)
        {
        }
    }

    /// <summary>The delete button a user tile pops up; UnHook closes it before the tile is removed.</summary>
    public class UC_Profile_Delete_S : Button
    {
        public void UnHook()
        {
            Popup popup = Parent as Popup;
            if (popup != null)
                popup.IsOpen = false;
        }
    }
}
