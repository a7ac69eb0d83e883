/*
 * Draws one row in a list of ambient-light devices and repaints its icon, background, border and
 * name colour from two inputs: the IsChecked field and the control's IsEnabled state. The
 * constructor fixes the row's data and its vertical place from the index. Loaded, SetCheckedState
 * and the enabled branch of IsEnabledChanged all paint the same resting look, while the mouse
 * handlers swap in hover and leave variants. Every painter reads its brushes and images from
 * resources by key, so the look can be changed in the resource dictionaries without touching this
 * code.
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
    /// UserControl_AmbiDevice.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_AmbiDevice : UserControl
    {

        /// <summary>
        /// The values start at 1, so a default(AmbiDeviceType) of 0 matches no named member.
        /// </summary>
        public enum AmbiDeviceType
        {
            Hue = 1,
            Nanoleaf = 2,
            Nanoleaf_Canvas = 3,
            Nanoleaf_Lines = 4,
            Nanoleaf_Shapes = 5
        }

        /// <summary>
        /// Every repaint below except SetCheckedState branches on this field, and only the
        /// constructor assigns it here.
        /// </summary>
        public bool IsChecked;
        public AmbiDeviceType DeviceType;
        /// <summary>
        /// Stays -1 until the constructor overwrites it; the value feeds both button Tags and the
        /// row's top margin.
        /// </summary>
        public int index = -1;
        public string Id = "";

        public UserControl_AmbiDevice(int _index, string _id, AmbiDeviceType type, string name, bool check)
        {
            InitializeComponent();
            this.DeviceType = type;
            this.device_name.Content = name;
            this.IsChecked = check;
            this.index = _index;
            this.Id = _id;
            // Both buttons carry the row index as text, e.g. "3" for index 3, so a click handler
            // can read from Tag which row it came from.
            this.btnRefresh.Tag = index.ToString();
            this.btnDelete.Tag = index.ToString();
            // Rows are placed by top margin at a fixed 110-unit step: index 0 sits at 0, index 3
            // at 330.
            this.Margin = new System.Windows.Thickness(0, index * 110, 0, 0);
        }

        /// <summary>
        /// Paints the resting look once the control is loaded. The same four assignments appear in
        /// SetCheckedState and in the enabled branch of IsEnabledChanged, so a change to this look
        /// has to be made in all three places.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsChecked)
            {
                // The image resource is read as text and turned into a Uri, and each repaint
                // builds a new BitmapImage from it.
                this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_down").ToString()));
                this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_default") as SolidColorBrush;
                this.bg_border.BorderBrush = this.TryFindResource("ML_Style_AmbiMode_Gradual") as LinearGradientBrush;
                this.device_name.Foreground = this.TryFindResource("ML_Style_AmbiDevice_Foreground_down") as SolidColorBrush;
            }
            else
            {
                this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_default").ToString()));
                this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_default_unchecked") as SolidColorBrush;
                // Unchecked rows get no visible border; checked rows get the gradient border.
                this.bg_border.BorderBrush = System.Windows.Media.Brushes.Transparent;
                this.device_name.Foreground = this.TryFindResource("ML_Style_AmbiDevice_Foreground_nor") as SolidColorBrush;
            }
        }

        /// <summary>
        /// On hover a checked row keeps its pressed icon and gradient border and changes only its
        /// background. An unchecked row switches to the hover icon and a solid border. The name
        /// colour is left as Loaded or SetCheckedState set it.
        /// </summary>
        private void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (IsChecked)
            {
                this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_down").ToString()));
                this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_MouseEnter_checked") as SolidColorBrush;
                this.bg_border.BorderBrush = this.TryFindResource("ML_Style_AmbiMode_Gradual") as LinearGradientBrush;
            }
            else
            {
                this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_over").ToString()));
                this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_MouseEnter_unchecked") as SolidColorBrush;
                this.bg_border.BorderBrush = this.TryFindResource("ML_Style_AmbiDevice_BorderBrush_MouseEnter_unchecked") as SolidColorBrush;
            }
        }
        /// <summary>
        /// Leaving uses the MouseLeave background keys, not the default ones that Loaded uses, so a
        /// row touched by the mouse may rest on a different brush than one never hovered.
        /// </summary>
        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (IsChecked)
            {
                this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_down").ToString()));
                this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_MouseLeave_checked") as SolidColorBrush;
                this.bg_border.BorderBrush = this.TryFindResource("ML_Style_AmbiMode_Gradual") as LinearGradientBrush;
            }
            else
            {
                this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_default").ToString()));
                this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_MouseLeave_unchecked") as SolidColorBrush;
                this.bg_border.BorderBrush = System.Windows.Media.Brushes.Transparent;
            }
        }

        /// <summary>
        /// Repaints from the argument rather than from IsChecked. The field is left as it is, so
        /// later hover, leave and enable repaints still follow the old field value.
        /// </summary>
        public void SetCheckedState(bool state)
        {
            if (state)
            {
                this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_down").ToString()));
                this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_default") as SolidColorBrush;
                this.bg_border.BorderBrush = this.TryFindResource("ML_Style_AmbiMode_Gradual") as LinearGradientBrush;
                this.device_name.Foreground = this.TryFindResource("ML_Style_AmbiDevice_Foreground_down") as SolidColorBrush;
            }
            else
            {
                this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_default").ToString()));
                this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_default_unchecked") as SolidColorBrush;
                this.bg_border.BorderBrush = System.Windows.Media.Brushes.Transparent;
                this.device_name.Foreground = this.TryFindResource("ML_Style_AmbiDevice_Foreground_nor") as SolidColorBrush;
            }
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// When enabled again, the row repaints exactly as Loaded does. When disabled, both checked
        /// and unchecked rows share the Disabled background.
        /// </summary>
        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsEnabled)
            {
                if (IsChecked)
                {
                    this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_down").ToString()));
                    this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_default") as SolidColorBrush;
                    this.bg_border.BorderBrush = this.TryFindResource("ML_Style_AmbiMode_Gradual") as LinearGradientBrush;
                    this.device_name.Foreground = this.TryFindResource("ML_Style_AmbiDevice_Foreground_down") as SolidColorBrush;
                }
                else
                {
                    this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_default").ToString()));
                    this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_default_unchecked") as SolidColorBrush;
                    this.bg_border.BorderBrush = System.Windows.Media.Brushes.Transparent;
                    this.device_name.Foreground = this.TryFindResource("ML_Style_AmbiDevice_Foreground_nor") as SolidColorBrush;
                }
            }
            else
            {
                // A disabled checked row keeps the pressed icon and gradient border. The name
                // colour is not changed in either disabled branch.
                if (IsChecked)
                {
                    this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_down").ToString()));
                    this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_Disabled") as SolidColorBrush;
                    this.bg_border.BorderBrush = this.TryFindResource("ML_Style_AmbiMode_Gradual") as LinearGradientBrush;
                }
                else
                {
                    this.check_bg.Source = new BitmapImage(new Uri(this.TryFindResource("AmbientLight_Button_AmbiLinkSync_disable").ToString()));
                    this.bg_border.Background = this.TryFindResource("ML_Style_AmbiDevice_Background_Disabled") as SolidColorBrush;
                    // The unchecked disabled border is built in code as a colour with alpha 30 out
                    // of 255, so it is faint, instead of coming from a resource.
                    this.bg_border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(30, 72, 90, 135));
                }
            }
        }
    }
}
