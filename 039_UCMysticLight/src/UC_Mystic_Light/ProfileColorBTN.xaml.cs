/*
 * Builds one color swatch button for a profile of an application's event. The constructor finds
 * the application by token in MainData.lightobjEx_list, reads the first display color of the
 * requested profile and fills the icon with it. It also prepares a two-stop gradient brush for the
 * checked border. The mouse handlers and SetState switch the border between that gradient, a fixed
 * hover color and transparent, depending on whether the StyleName toggle is checked. Callers
 * should read bExist after construction, because a profile index past the end makes the
 * constructor return before the icon, brush and labels are set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_ProfileColorBTN.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_ProfileColorBTN : UserControl
    {
        /// <summary>
        /// Set to false when profileIndex is not below the count of display colors for the event;
        /// the constructor then returns before any visuals or the Tag are set.
        /// </summary>
        public bool bExist = true;

        /// <summary>
        /// Border brush used while the button is checked; the constructor adds its stops.
        /// </summary>
        LinearGradientBrush brush = new LinearGradientBrush();

        public UserControl_ProfileColorBTN(string token, string style_name, int index, int profileIndex)
        {
            InitializeComponent();

            // default
            byte r = 255;
            byte g = 255;
            byte b = 255;

            // The loop does not stop at the first match, so if several entries share the token the
            // last one is used. With no match, the color stays at the white default and bExist
            // stays true.
            int app_index = -1;
            for (int i = 0; i < MainData.lightobjEx_list.Count; i++)
            {
                if (token == MainData.lightobjEx_list[i].application_token)
                {
                    app_index = i;
                }
            }

            if (app_index > -1)
            {
                // index picks the event by its position in the events sequence, and profileIndex
                // picks a row of colors_display; only the first color of that row is shown.
                if(profileIndex < MainData.lightobjEx_list[app_index].events.ElementAt(index).Value.vfx_infos.colors_display.Count())
                {
                    r = MainData.lightobjEx_list[app_index].events.ElementAt(index).Value.vfx_infos.colors_display[profileIndex][0].r;
                    g = MainData.lightobjEx_list[app_index].events.ElementAt(index).Value.vfx_infos.colors_display[profileIndex][0].g;
                    b = MainData.lightobjEx_list[app_index].events.ElementAt(index).Value.vfx_infos.colors_display[profileIndex][0].b;
                }
                else
                {
                    bExist = false;
                    return;
                }                
            }

            Icon.Stroke = (System.Windows.Media.Brush)(this.TryFindResource("ML_GameSync_ColorBTN_Stroke") as System.Windows.Media.SolidColorBrush);
            Icon.StrokeThickness = 3;
            Icon.Fill = new SolidColorBrush(Color.FromRgb(r, g, b));


            // Start and end points at mid-height on the left and right edges make the gradient run
            // horizontally.
            brush.StartPoint = new Point(0, 0.5);
            brush.EndPoint = new Point(1, 0.5);

            GradientStop gs1 = new GradientStop(Color.FromRgb(235, 44, 67), 0.0);
            GradientStop gs2 = new GradientStop(Color.FromRgb(52, 65, 226), 1);

            brush.GradientStops.Add(gs1);
            brush.GradientStops.Add(gs2);

            StyleName.Content = style_name;
            // Tag packs both indices as "index,profileIndex"; for example, index 2 and
            // profileIndex 1 give "2,1".
            StyleName.Tag = index.ToString()+","+profileIndex.ToString();
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Loaded may run after IsChecked was set from outside, so the border is matched to the
            // current toggle state here.
            if (StyleName.IsChecked.Value == true)
            {
                bg.BorderBrush = brush;
            }
            else
            {
                bg.BorderBrush = Brushes.Transparent;
            }

            Icon.Stroke = (System.Windows.Media.Brush)(this.TryFindResource("ML_GameSync_ColorBTN_Stroke") as System.Windows.Media.SolidColorBrush);
        }

        private void UserControl_MouseEnter_1(object sender, MouseEventArgs e)
        {
            bg.BorderBrush = new SolidColorBrush(Color.FromRgb(85, 94, 107));
        }

        private void UserControl_MouseLeave_1(object sender, MouseEventArgs e)
        {
            if (StyleName.IsChecked.Value == true)
            {
                bg.BorderBrush = brush;
            }
            else
            {
                bg.BorderBrush = Brushes.Transparent;
            }
        }

        private void UserControl_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // The pointer is still over the control on button-up, so the hover border is kept
            // instead of the checked gradient; MouseLeave then switches to the gradient.
            StyleName.IsChecked = true;
            bg.BorderBrush = new SolidColorBrush(Color.FromRgb(85, 94, 107));
        }

        /// <summary>
        /// Changes only the border look and leaves StyleName's IsChecked as it is.
        /// </summary>
        public void SetState(bool state)
        {
            if (state == true)
            {
                bg.BorderBrush = brush;
            }
            else
            {
                bg.BorderBrush = Brushes.Transparent;
            }
        }
    }
}
