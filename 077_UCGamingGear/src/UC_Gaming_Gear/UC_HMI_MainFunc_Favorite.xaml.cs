/*
 * Manages a list of favorite application tiles inside an expandable panel. The constructor takes
 * the drag handler from the control's resources and seeds ListBoxItems with a styled add button.
 * Tiles created from a file dialog or from Add_AppShorcut are normally inserted just before that
 * button, so it stays last until the list passes 11 items. Both add paths and the expand toggle
 * read ListBoxItems.Items.Count, which includes the add button, to pick the panel heights and show
 * the drag tips. The add button is hidden once the list passes 12 items, and Show_AddBtn reverses
 * that. Pressing a tile's border enables dragging through the shared drag source.
 */
using CustomExtensions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using System.Drawing;
using Windows.UI.Xaml.Controls.Primitives;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_HMI_MainFunc_Favorite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HMI_MainFunc_Favorite : UserControl
    {
        /// <summary>
        /// Drag handler declared in the XAML resources; tiles call EnableDrag on it when their
        /// border is pressed.
        /// </summary>
        CustomDragSource _customDragSource;
        /// <summary>
        /// Created in code rather than XAML so its margin and visibility can be changed as tiles
        /// are added; it is the first item placed in ListBoxItems.
        /// </summary>
        Button Btn_Add;
        public UC_HMI_MainFunc_Favorite()
        {
            InitializeComponent();
            // The cast throws if the resource is missing or of another type, so the XAML must
            // define a CustomDragSource under this key.
            this._customDragSource = (CustomDragSource)this.Resources["CustomDragHandler"];
            Btn_Add = new Button();
            Btn_Add.Style = this.TryFindResource("Vision_Style_Add_Btn") as Style;
            Btn_Add.Margin = new Thickness(0, 20, 0, 0);
            Btn_Add.VerticalAlignment = VerticalAlignment.Top;
            Btn_Add.Click += Add_Button_Click;
            ListBoxItems.Items.Add(Btn_Add);
        }
        private void Btn_Expand_Click(object sender, RoutedEventArgs e)
        {
            // Opening shows the detail grid at its base size of 368 by 276; closing shrinks the
            // main grid back to the 92-high header.
            if (Grid_Detail.Visibility == Visibility.Collapsed)
            {
                Grid_Detail.Visibility = Visibility.Visible;
                Grid_Main.Height = 368;
                Grid_Detail.Height = 276;
            }
            else
            {
                Grid_Detail.Visibility = Visibility.Collapsed;
                Grid_Main.Height = 92;
            }
            // Count includes the add button, so more than 2 means at least two tiles. Under 7
            // items uses the short 432 by 340 layout; 7 or more switches to the tall 708 by 616
            // layout with a wider left margin on the add button.
            if (ListBoxItems.Items.Count > 2 && Grid_Detail.Visibility == Visibility.Visible)
            {
                if (ListBoxItems.Items.Count < 7)
                {
                    Grid_Main.Height = 432;
                    Grid_Detail.Height = 340;
                    Btn_Add.Margin = new Thickness(20, 20, 0, 0);
                }
                else
                {
                    Grid_Main.Height = 708;
                    Grid_Detail.Height = 616;
                    Btn_Add.Margin = new Thickness(45, 20, 0, 0);
                }
                Sp_DragTips.Visibility = Visibility;
            }
            else
            {
                Sp_DragTips.Visibility = Visibility.Collapsed;
            }
        }
        private void Add_Button_Click(object sender, RoutedEventArgs e)
        {
            // Only .exe files can be picked; the dialog comes from Windows Forms, so its result is
            // compared with the Forms DialogResult.
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog() { Filter = "exe File (*.exe)|*.exe" };
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = ofd.FileName;
                System.Drawing.Icon fileIcon = null;
                // A path whose icon cannot be extracted still gets a tile, shown with the generic
                // system application icon.
                try
                {
                    fileIcon = System.Drawing.Icon.ExtractAssociatedIcon(path);
                }
                catch (Exception ex)
                {
                    fileIcon = GetDefaultIcon();
                }
                if (fileIcon != null)
                {
                    UC_HMI_FavoriteApp app = new UC_HMI_FavoriteApp();
                    app.Margin = new Thickness(0, 20, 68, 20);
                    app.str_ShortCut_Path = path;
                    app._Img.Source = ConvertIconToBitmapImage(fileIcon);
                    // The tile name is the last backslash-separated segment with every ".exe"
                    // removed, so C:\Games\Foo.exe becomes Foo; the replace is case-sensitive, so
                    // Foo.EXE keeps its extension.
                    app.tb_AppName.Text = path.Split(new[] { '\\'}).LastOrDefault().Replace(".exe", "");
                    app._Bor.PreviewMouseDown += _Bor_PreviewMouseDown;
                    app.Btn_Delete_Favorite.Click += Btn_Delete_Favorite_Click;
                    // Up to 11 items the tile goes just before the last item, the add button; with
                    // only the button listed, Count is 1 and the tile lands at index 0. Past 11
                    // items the tile is appended after the button instead.
                    if (ListBoxItems.Items.Count > 11)
                    {
                        ListBoxItems.Items.Add(app);
                    }
                    else
                    {
                        ListBoxItems.Items.Insert(ListBoxItems.Items.Count - 1, app);
                    }
                }
                // Resizes the panel for the new count even when the detail grid is collapsed,
                // using the same thresholds as the expand toggle.
                if (ListBoxItems.Items.Count < 7)
                {
                    Grid_Main.Height = 432;
                    Grid_Detail.Height = 340;
                    Btn_Add.Margin = new Thickness(20, 20, 0, 0);
                }
                else
                {
                    Grid_Main.Height = 708;
                    Grid_Detail.Height = 616;
                    Btn_Add.Margin = new Thickness(45, 20, 0, 0);
                }
                if (ListBoxItems.Items.Count > 2)
                {
                    Sp_DragTips.Visibility = Visibility.Visible;
                }
                // Once more than 12 items are listed the add button hides; Show_AddBtn brings it
                // back.
                if (ListBoxItems.Items.Count > 12)
                {
                    Btn_Add.Visibility = Visibility.Collapsed;
                }
            }
        }
        private void Btn_Delete_Favorite_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Unlike the dialog path, this does not resize the grids and does not wire the tile's
        /// delete button.
        /// </summary>
        public void Add_AppShorcut(string str_Path)
        {
            UC_HMI_FavoriteApp app = new UC_HMI_FavoriteApp();
            app.Margin = new Thickness(0, 20, 68, 20);
            // These six exact names are built-in entries rather than file paths; their image is a
            // PNG named after the entry in the IconTemp folder under the platform root, and if
            // that file is absent the tile has no image.
            if (str_Path.Equals("PELRAVEL Center") || str_Path.Equals("Snapshot") || str_Path.Equals("Edge") || str_Path.Equals("Teams") || str_Path.Equals("Calculator") || str_Path.Equals("Copilot"))
            {
                string Path = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\IconTemp\" + str_Path + ".png";
                if (System.IO.File.Exists(Path))
                {
                    app._Img.Source = LoadImageToMemory(Path);
                }
                app.str_ShortCut_Path = str_Path;
                app.tb_AppName.Text = str_Path;
                app._Bor.PreviewMouseDown += _Bor_PreviewMouseDown;
                if (ListBoxItems.Items.Count > 11)
                {
                    ListBoxItems.Items.Add(app);
                }
                else
                {
                    ListBoxItems.Items.Insert(ListBoxItems.Items.Count - 1, app);
                }
            }
            else
            {
                // Any other string is treated as an executable path, falling back to the system
                // application icon when extraction throws.
                System.Drawing.Icon fileIcon = null;
                try
                {
                    fileIcon = System.Drawing.Icon.ExtractAssociatedIcon(str_Path);
                }
                catch
                {
                    fileIcon = GetDefaultIcon();
                }
                if (fileIcon != null)
                {
                    app.str_ShortCut_Path = str_Path;
                    app._Img.Source = ConvertIconToBitmapImage(fileIcon);
                    app.tb_AppName.Text = str_Path.Split(new[] { '\\' }).LastOrDefault().Replace(".exe", "");
                    app._Bor.PreviewMouseDown += _Bor_PreviewMouseDown;
                    if (ListBoxItems.Items.Count > 11)
                    {
                        ListBoxItems.Items.Add(app);
                    }
                    else
                    {
                        ListBoxItems.Items.Insert(ListBoxItems.Items.Count - 1, app);
                    }
                }
            }
            // Same count thresholds as Add_Button_Click for showing the drag tips and hiding the
            // add button.
            if (ListBoxItems.Items.Count > 2)
            {
                Sp_DragTips.Visibility = Visibility.Visible;
            }
            if (ListBoxItems.Items.Count > 12)
            {
                Btn_Add.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Pressing a tile's border arms the shared drag source so the press can start a drag.
        /// </summary>
        private void _Bor_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this._customDragSource.EnableDrag();
        }
        /// <summary>
        /// Renders the icon as a PNG in memory and decodes it into a 165 by 165 WPF image.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage ConvertIconToBitmapImage(Icon icon)
        {
            using (var memory = new System.IO.MemoryStream())
            {
                icon.ToBitmap().Save(memory, ImageFormat.Png);
                // The stream must be rewound after saving, or the decoder would start reading at
                // its end.
                memory.Seek(0, System.IO.SeekOrigin.Begin);

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad decodes the whole stream at EndInit, which lets the image outlive the
                // using block that disposes the stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.DecodePixelWidth = 165; // 設置解碼寬度
                bitmapImage.DecodePixelHeight = 165; // 設置解碼高度
                bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bitmapImage.EndInit();
                return bitmapImage;
            }
        }
        /// <summary>
        /// Returns null when the file is missing; OnLoad reads the file fully at EndInit, so the
        /// image does not keep the file open afterward.
        /// </summary>
        private BitmapImage LoadImageToMemory(string ImagePath)
        {
            BitmapImage image = new BitmapImage();
            if (System.IO.File.Exists(ImagePath))
            {
                Uri ImageFileUrl = new Uri(ImagePath, UriKind.RelativeOrAbsolute);

                image.BeginInit();
                image.UriSource = ImageFileUrl;
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                return image;
            }
            else
            {
                return null;
            }
        }
        private System.Drawing.Icon GetDefaultIcon()
        {
            return System.Drawing.SystemIcons.Application;
        }
        /// <summary>
        /// Clicking the mask leaves delete mode: every tile's delete overlay is hidden, and the
        /// mask itself is collapsed only if at least one tile is in the list.
        /// </summary>
        private void Grid_Mask_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            foreach (var _ in ListBoxItems.Items)
            {
                if (_ is UC_HMI_FavoriteApp)
                {
                    (_ as UC_HMI_FavoriteApp).Grid_Delete_Selection.Visibility = Visibility.Collapsed;
                    Grid_Mask.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Counterpart to the hide at more than 12 items; nothing here checks the current count.
        /// </summary>
        public void Show_AddBtn()
        {
            Btn_Add.Visibility = Visibility.Visible;
        }
    }
}
