/*
 * Builds a style selection tile from a style name. The constructor loads a normal PNG and a
 * "_down" PNG from the application's StyleZone images, a title looked up by "StringStyle" plus the
 * name, and three background brushes for the default, hover and pressed looks. The Loaded, mouse
 * and SetState handlers switch background, icon and label color together. They use the pressed set
 * whenever the StyleName toggle is checked and the default set otherwise. Hover changes only the
 * background, and it picks the icon by the same checked test.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_StyleBTN_P.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_StyleBTN_P : UserControl
    {
        /// <summary>
        /// Created in code and added to main_canvas by the constructor, not declared in XAML.
        /// </summary>
        Image Icon = new Image();
        ImageSource Icon_SourceDefault;
        ImageSource Icon_SourceDown;

        SolidColorBrush BG_SourceDefault;
        SolidColorBrush BG_SourceOver;
        SolidColorBrush BG_SourceDown;

        public UserControl_StyleBTN_P(string style_name, int index)
        {
            InitializeComponent();

            // FindResource throws when the key is missing, while the two TryFindResource lookups
            // give null, so only the default background must exist.
            BG_SourceDefault = (System.Windows.Media.SolidColorBrush)this.FindResource("ML_Main_NewButton_Background_default");
            BG_SourceOver = this.TryFindResource("ML_Style_Button_Background_over") as System.Windows.Media.SolidColorBrush;
            BG_SourceDown = this.TryFindResource("ML_Style_Button_Background_down") as System.Windows.Media.SolidColorBrush;

            // If building either image throws, the error is dropped and any source not yet
            // assigned stays null, so the tile shows no icon for that state.
            try
            {
                // The image path is the style name itself; a style named X loads X.png and
                // X_down.png from Images/OLED/StyleZone.
                Icon_SourceDefault = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED/StyleZone/" + style_name + ".png"));
                Icon_SourceDown = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED/StyleZone/" + style_name + "_down.png"));
            }
            catch { }


            Icon.Width = 80;
            Icon.Height = 80;
            Icon.Source = Icon_SourceDefault;
            main_canvas.Children.Add(Icon);
            // The 80×80 icon is placed 74 units from the left edge, at the top of the canvas.
            Canvas.SetLeft(Icon, 74);
            Canvas.SetTop(Icon, 0);

            main_canvas.Background = BG_SourceDefault;

            // The title comes from the main entry's resources, not this control's; a missing key
            // yields null and leaves the label and toggle empty.
            string strName = (string)MainData.main_entry.TryFindResource("StringStyle" + style_name);

            lblName.Text = strName;

            lblName.FontFamily = new FontFamily("Segoe UI");
            lblName.FontSize = 32;
            lblName.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("Cb_forground_default");
            lblName.TextWrapping = System.Windows.TextWrapping.Wrap;
            lblName.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            lblName.LineHeight = 32;

            StyleName.Content = strName;
            // Tag holds only the index as text; for example, index 3 gives "3".
            StyleName.Tag = index.ToString();
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Once the control is in the visual tree, resource lookups also reach its parents'
            // resources, so the brushes are fetched again before the look is applied.
            BG_SourceDefault = (System.Windows.Media.SolidColorBrush)this.FindResource("ML_Main_NewButton_Background_default");
            BG_SourceOver = this.TryFindResource("ML_Style_Button_Background_over") as System.Windows.Media.SolidColorBrush;
            BG_SourceDown = this.TryFindResource("ML_Style_Button_Background_down") as System.Windows.Media.SolidColorBrush;

            if (StyleName.IsChecked.Value == true)
            {
                main_canvas.Background = BG_SourceDown;
                Icon.Source = Icon_SourceDown;
                lblName.Foreground = Brushes.White;
            }
            else
            {
                main_canvas.Background = BG_SourceDefault;
                Icon.Source = Icon_SourceDefault;
                lblName.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("Cb_forground_default");
            }
        }

        private void UserControl_MouseEnter_1(object sender, MouseEventArgs e)
        {
            main_canvas.Background = BG_SourceOver;
            // The label color is not changed on hover, so it keeps whatever the last checked or
            // unchecked state set.
            Icon.Source = (StyleName.IsChecked.Value == true) ? Icon_SourceDown : Icon_SourceDefault;
        }

        private void UserControl_MouseLeave_1(object sender, MouseEventArgs e)
        {
            if (StyleName.IsChecked.Value == true)
            {
                main_canvas.Background = BG_SourceDown;
                Icon.Source = Icon_SourceDown;
                lblName.Foreground = Brushes.White;
            }
            else
            {
                main_canvas.Background = BG_SourceDefault;
                Icon.Source = Icon_SourceDefault;
                lblName.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("Cb_forground_default");
            }
        }

        private void UserControl_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // Checking the toggle and applying the pressed look directly makes the pressed look
            // appear at once, without waiting for MouseLeave.
            StyleName.IsChecked = true;
            main_canvas.Background = BG_SourceDown;
            Icon.Source = Icon_SourceDown;
            lblName.Foreground = Brushes.White;
        }

        /// <summary>
        /// Applies the pressed or default look without touching IsChecked, so callers can redraw
        /// tiles after changing the selection elsewhere.
        /// </summary>
        public void SetState(bool state)
        {
            if (state == true)
            {
                main_canvas.Background = BG_SourceDown;
                Icon.Source = Icon_SourceDown;
                lblName.Foreground = Brushes.White;
            }
            else
            {
                main_canvas.Background = BG_SourceDefault;
                Icon.Source = Icon_SourceDefault;
                lblName.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("Cb_forground_default");
            }
        }
    }
}
