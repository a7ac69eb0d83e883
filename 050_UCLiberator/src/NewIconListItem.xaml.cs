/*
 * Implements one removable row in the main control's new-icon list. Setting Path loads and shows
 * the icon image, Edit toggles the cancel button, and a custom caret border follows the caret in
 * the tag text box. Cancelling removes the row from the main control's panel. Removing the last
 * row also closes the add-icon popup and clears the target folder ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Liberator
{
    /// <summary>
    /// NewIconListItem.xaml 的互動邏輯
    /// </summary>
    public partial class NewIconListItem : UserControl
    {
        public string Path
        {
            get { return _Path; }
            set
            {
                _Path = value;
                // Any non-empty string passes, whitespace included, because the first test alone
                // admits it. A null or empty path leaves the previously shown image in place.
                if (!string.IsNullOrEmpty(value) || !string.IsNullOrWhiteSpace(value))
                {
                    BitmapImage logo = new BitmapImage();
                    logo.BeginInit();
                    // OnLoad reads the whole image during EndInit, so the bitmap does not keep the
                    // file open afterwards.
                    logo.CacheOption = BitmapCacheOption.OnLoad;
                    logo.UriSource = new Uri(Path, UriKind.Relative);
                    IconImage.Stretch = Stretch.Uniform;
                    logo.EndInit();
                    IconImage.Source = logo;
                }
            }
        }
        private string _Path = "";
        public bool Edit
        {
            get { return _Edit; }
            set
            {
                _Edit = value;
                // Edit mode hides the cancel button, so only rows built with IsEdit false show it.
                if (_Edit)
                {
                    Cancel_Button.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Cancel_Button.Visibility = Visibility.Visible;
                }
            }
        }
        private bool _Edit = true;
        public NewIconListItem(bool IsEdit = true)
        {
            InitializeComponent();
            Edit = IsEdit;

            // Pointing DataContext at the row itself lets the XAML bind to the row's own
            // properties.
            this.DataContext = this;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainUI.NewIconList_Panel.Children.Remove(this);
            if (!(DataCenter._MainUI.NewIconList_Panel.Children.Count > 0))
            {
                DataCenter._MainUI.Icon_AddIcon_Popup.Visibility = Visibility.Collapsed;
                DataCenter._MainUI.TargetIconFolderID = Guid.Empty;
            }
        }

        private void NewIconTag_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
           Caret.Visibility= Visibility.Visible;
        }

        private void NewIconTag_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
        }

        private void NewIconTag_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EX_Log.Print(nameof(NewIconTag_TextBox_TextChanged), ex);
            }
        }

        private void NewIconTag_TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Zero offsets place the caret exactly at the character rectangle the text box
            // reports.
            MoveCustomCaret(Caret, NewIconTag_TextBox, 0, 0);
        }

        private void MoveCustomCaret(Border Caret, TextBox textBlock, double XMove = 0, double Ymove = 0)
        {

            Point crt = textBlock.GetRectFromCharacterIndex(textBlock.CaretIndex).Location;

            // An infinite coordinate, as an empty rectangle carries before layout, is skipped. The
            // caret then keeps its last position on that axis.
            if (!double.IsInfinity(crt.X + XMove))
            {
                Canvas.SetLeft(Caret, crt.X + XMove);
            }
            if (!double.IsInfinity(crt.Y + Ymove))
            {
                Canvas.SetTop(Caret, crt.Y + Ymove);
            }
        }
    }
}
