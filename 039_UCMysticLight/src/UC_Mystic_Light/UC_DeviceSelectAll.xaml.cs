/*
 * A "select all" row that builds the same code-created background image and name label as the
 * device rows, but keeps no indexes and calls no callbacks. A left-button-up toggles the SelectAll
 * check box. Entering the row or clicking it loads a hover image into the background, and the
 * label colour follows the checked state. SetState recolours the label only and leaves the check
 * box as it is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_DeviceSelectAll.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_DeviceSelectAll : UserControl
    {

        System.Windows.Controls.Image bg = new Image();
        public TextBlock lblName = new TextBlock();

        /// <summary>
        /// The check argument only sets the initial box state. The label stays white until the
        /// Loaded handler applies the state colour.
        /// </summary>
        public UserControl_DeviceSelectAll(string name, bool check = false)
        {
            InitializeComponent();

            //add part bg
            bg.Width = 375;
            bg.Height = 65;
            main_canvas.Children.Add(bg);
            Canvas.SetLeft(bg, 0);
            Canvas.SetTop(bg, 0);

            //add part name
            lblName.Width = 375;
            lblName.Height = 52;
            lblName.Text = name;
            lblName.FontFamily = new FontFamily("Segoe UI");
            lblName.FontSize = 24;
            lblName.Foreground = System.Windows.Media.Brushes.White;
            lblName.TextWrapping = TextWrapping.Wrap;
            lblName.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            lblName.LineHeight = 19;
            this.main_canvas.Children.Add(lblName);
            Canvas.SetLeft(lblName, 80);
            Canvas.SetTop(lblName, 20);


            SelectAll.Content = name;
            SelectAll.IsChecked = check;
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (SelectAll.IsChecked.Value)
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));
            }
            else
            {
                lblName.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        private void UserControl_MouseEnter_1(object sender, MouseEventArgs e)
        {
            SetMouseEnterStyle();
        }

        private void UserControl_MouseLeave_1(object sender, MouseEventArgs e)
        {
            SetMouseLeaveStyle();

        }

        public void UserControl_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            SetCheckedStyle();
        }

        public void SetMouseEnterStyle()
        {
            try
            {
                // The pack URI loads the image from the application's resources. If anything
                // throws, the empty catch leaves bg with whatever Source it already had.
                System.Windows.Media.ImageSource imgsource = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/ledname_over.png"));
                bg.Source = imgsource;
            }
            catch
            {

            }
          
            if (SelectAll.IsChecked.Value)  
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));
            }
            else
            {
                lblName.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        /// <summary>
        /// Leaving the row does not reset bg, so once the row has been hovered or clicked, the
        /// hover image stays.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (SelectAll.IsChecked.Value)  
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));
            }
            else
            {
                lblName.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        public void SetCheckedStyle()
        {
            // IsChecked is a bool?, and negating null gives null. A null state then fails the ==
            // true test below and the label turns white.
            SelectAll.IsChecked = !SelectAll.IsChecked;
            try
            {
                System.Windows.Media.ImageSource imgsource = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/ledname_over.png"));
                bg.Source = imgsource;
            }
            catch
            {

            }
            if (SelectAll.IsChecked == true)  
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));
            }
            else
            {
                lblName.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        //外部設定勾選狀態的樣式
        public void SetState(bool state)
        {
            // The check box is not touched here, so a later click toggles from the box's own state
            // rather than from the state passed in.
            if (state)  //選中
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));
            }
            else
            {
                lblName.Foreground = System.Windows.Media.Brushes.White;
            }
        }

    }
}
