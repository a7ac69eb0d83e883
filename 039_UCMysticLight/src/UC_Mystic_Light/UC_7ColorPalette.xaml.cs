/*
 * A WPF user control that shows one of three swatch palettes and copies the selected swatch's RGB
 * into the main window's ColorPalette text boxes. SetColorType chooses which canvas is visible.
 * Setting GridViewSelectIndex checks the radio button at that index on the visible canvas, or
 * re-raises its Checked event. RadioButton_GridColor_Checked then stores the index and calls
 * UpdateColorView, which reads the swatch brush into SolidColorBrush_Current and Array_CurrentRGB.
 * One stored index is shared by all three canvases.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_7ColorPalette.xaml 的互動邏輯
    /// </summary>
    public partial class UC_7ColorPalette : UserControl
    {
        public UC_7ColorPalette()
        {
            InitializeComponent();
            // Swatch colors are assigned by child position, so the order of the canvas children
            // fixes which index means which color. FindResource throws if a key is not found in
            // the resource lookup.
            Canvas_Main.Children[0].SetCurrentValue(BackgroundProperty, FindResource("Red"));
            Canvas_Main.Children[1].SetCurrentValue(BackgroundProperty, FindResource("Yellow"));
            Canvas_Main.Children[2].SetCurrentValue(BackgroundProperty, FindResource("Green"));
            Canvas_Main.Children[3].SetCurrentValue(BackgroundProperty, FindResource("LightBlue"));
            Canvas_Main.Children[4].SetCurrentValue(BackgroundProperty, FindResource("Blue"));
            Canvas_Main.Children[5].SetCurrentValue(BackgroundProperty, FindResource("Purple"));
            Canvas_Main.Children[6].SetCurrentValue(BackgroundProperty, FindResource("White"));
            Canvas_C8.Children[0].SetCurrentValue(BackgroundProperty, FindResource("Red"));
            Canvas_C8.Children[1].SetCurrentValue(BackgroundProperty, FindResource("Orange"));
            Canvas_C8.Children[2].SetCurrentValue(BackgroundProperty, FindResource("Yellow"));
            Canvas_C8.Children[3].SetCurrentValue(BackgroundProperty, FindResource("Green"));
            Canvas_C8.Children[4].SetCurrentValue(BackgroundProperty, FindResource("LightBlue"));
            Canvas_C8.Children[5].SetCurrentValue(BackgroundProperty, FindResource("Blue"));
            Canvas_C8.Children[6].SetCurrentValue(BackgroundProperty, FindResource("Purple"));
            Canvas_C8.Children[7].SetCurrentValue(BackgroundProperty, FindResource("White"));
            Canvas_C8_GK41.Children[0].SetCurrentValue(BackgroundProperty, FindResource("Red"));
            // This palette mixes resource brushes, the built-in Orange brush and literal RGB
            // brushes. For example, swatch 5 is (125, 0, 255), which UpdateColorView copies into
            // Array_CurrentRGB as 125, 0, 255.
            Canvas_C8_GK41.Children[1].SetCurrentValue(BackgroundProperty, Brushes.Orange);
            Canvas_C8_GK41.Children[2].SetCurrentValue(BackgroundProperty, FindResource("Yellow"));
            Canvas_C8_GK41.Children[3].SetCurrentValue(BackgroundProperty, FindResource("Green"));
            Canvas_C8_GK41.Children[4].SetCurrentValue(BackgroundProperty, new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 255)));
            Canvas_C8_GK41.Children[5].SetCurrentValue(BackgroundProperty, new SolidColorBrush(System.Windows.Media.Color.FromRgb(125, 0, 255)));
            Canvas_C8_GK41.Children[6].SetCurrentValue(BackgroundProperty, new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 255)));
            Canvas_C8_GK41.Children[7].SetCurrentValue(BackgroundProperty, FindResource("White"));
        }

        #region 外部Function操作
        /// <summary>
        /// Starts as red, matching SolidColorBrush_Current. Its elements are overwritten in place,
        /// so a caller that holds this array sees each later selection.
        /// </summary>
        public byte[] Array_CurrentRGB = { 255, 0, 0 };
        /// <summary>
        /// The checked handler writes this field directly rather than through the property, so
        /// handling Checked does not call the setter again.
        /// </summary>
        private int IsGridViewSelectIndex;
        public int GridViewSelectIndex
        {
            get { return IsGridViewSelectIndex; }
            set
            {
                // A negative value leaves the stored index unchanged, but the code below still
                // runs. Setting -1 while 3 is stored re-selects swatch 3.
                if (value >= 0)
                    IsGridViewSelectIndex = value;
                // Only the visible canvas is touched. The index must lie within that canvas's
                // child count, and the child at that index must be a RadioButton.
                if (Canvas_Main.Visibility == Visibility.Visible)
                {
                    // Setting IsChecked to true on a button that is already checked raises no
                    // Checked event. The event is raised by hand so the handler still runs and the
                    // text boxes refresh.
                    if ((Canvas_Main.Children[IsGridViewSelectIndex] as RadioButton).IsChecked.Value)
                        (Canvas_Main.Children[IsGridViewSelectIndex] as RadioButton).RaiseEvent(new RoutedEventArgs(RadioButton.CheckedEvent));
                    else
                        (Canvas_Main.Children[IsGridViewSelectIndex] as RadioButton).IsChecked = true;
                }
                else if (Canvas_C8.Visibility == Visibility.Visible)
                {
                    if ((Canvas_C8.Children[IsGridViewSelectIndex] as RadioButton).IsChecked.Value)
                        (Canvas_C8.Children[IsGridViewSelectIndex] as RadioButton).RaiseEvent(new RoutedEventArgs(RadioButton.CheckedEvent));
                    else
                        (Canvas_C8.Children[IsGridViewSelectIndex] as RadioButton).IsChecked = true;
                }
                else if (Canvas_C8_GK41.Visibility == Visibility.Visible)
                {
                    if ((Canvas_C8_GK41.Children[IsGridViewSelectIndex] as RadioButton).IsChecked.Value)
                        (Canvas_C8_GK41.Children[IsGridViewSelectIndex] as RadioButton).RaiseEvent(new RoutedEventArgs(RadioButton.CheckedEvent));
                    else
                        (Canvas_C8_GK41.Children[IsGridViewSelectIndex] as RadioButton).IsChecked = true;
                }
            }
        }
        public SolidColorBrush SolidColorBrush_Current = new SolidColorBrush(Colors.Red);
        public void UpdateColorView()
        {
            if (Canvas_Main.Visibility == Visibility.Visible)
            {
                // Indices 0–6 are the seven color swatches. The background must be a
                // SolidColorBrush, or the cast gives null and reading its Color throws.
                if (GridViewSelectIndex >= 0 && GridViewSelectIndex < 7)
                {
                    SolidColorBrush_Current = Canvas_Main.Children[GridViewSelectIndex].GetValue(BackgroundProperty) as SolidColorBrush;
                    Array_CurrentRGB[0] = SolidColorBrush_Current.Color.R;
                    Array_CurrentRGB[1] = SolidColorBrush_Current.Color.G;
                    Array_CurrentRGB[2] = SolidColorBrush_Current.Color.B;
                    MainData.main_window.ColorPalette.Text_ColorR.Text = Array_CurrentRGB[0].ToString();
                    MainData.main_window.ColorPalette.Text_ColorG.Text = Array_CurrentRGB[1].ToString();
                    MainData.main_window.ColorPalette.Text_ColorB.Text = Array_CurrentRGB[2].ToString();
                }
                else if (GridViewSelectIndex == 7)
                {
                    // Index 7 on the main canvas reads no brush. The R, G and B text boxes end up
                    // as "0", while Array_CurrentRGB and SolidColorBrush_Current keep their
                    // previous values.
                    MainData.main_window.ColorPalette.Text_ColorR.Text = "1";
                    MainData.main_window.ColorPalette.Text_ColorR.Text = "0";
                    MainData.main_window.ColorPalette.Text_ColorG.Text = "0";
                    MainData.main_window.ColorPalette.Text_ColorB.Text = "0";
                }
            }
            else if (Canvas_C8.Visibility == Visibility.Visible)
            {
                // The eight-color palettes accept indices 0–7, and each one is read from its
                // brush.
                if (GridViewSelectIndex >= 0 && GridViewSelectIndex <= 7)
                {
                    SolidColorBrush_Current = Canvas_C8.Children[GridViewSelectIndex].GetValue(BackgroundProperty) as SolidColorBrush;
                    Array_CurrentRGB[0] = SolidColorBrush_Current.Color.R;
                    Array_CurrentRGB[1] = SolidColorBrush_Current.Color.G;
                    Array_CurrentRGB[2] = SolidColorBrush_Current.Color.B;
                    MainData.main_window.ColorPalette.Text_ColorR.Text = Array_CurrentRGB[0].ToString();
                    MainData.main_window.ColorPalette.Text_ColorG.Text = Array_CurrentRGB[1].ToString();
                    MainData.main_window.ColorPalette.Text_ColorB.Text = Array_CurrentRGB[2].ToString();
                }
            }
            else if (Canvas_C8_GK41.Visibility == Visibility.Visible)
            {
                if (GridViewSelectIndex >= 0 && GridViewSelectIndex <= 7)
                {
                    SolidColorBrush_Current = Canvas_C8_GK41.Children[GridViewSelectIndex].GetValue(BackgroundProperty) as SolidColorBrush;
                    Array_CurrentRGB[0] = SolidColorBrush_Current.Color.R;
                    Array_CurrentRGB[1] = SolidColorBrush_Current.Color.G;
                    Array_CurrentRGB[2] = SolidColorBrush_Current.Color.B;
                    MainData.main_window.ColorPalette.Text_ColorR.Text = Array_CurrentRGB[0].ToString();
                    MainData.main_window.ColorPalette.Text_ColorG.Text = Array_CurrentRGB[1].ToString();
                    MainData.main_window.ColorPalette.Text_ColorB.Text = Array_CurrentRGB[2].ToString();
                }
            }
        }
        private void RadioButton_GridColor_Checked(object sender, RoutedEventArgs e)
        {
            // The Tag is expected to hold the swatch's child index as an integer string. int.Parse
            // throws if it does not.
            IsGridViewSelectIndex = int.Parse((sender as RadioButton).Tag.ToString());
            UpdateColorView();
        }
        //顯示rainbow
        public void ShowRainbowBlock(bool show)
        {
            // Hidden keeps the rainbow block's layout space, so the other swatches do not move.
            if (show)
                Canvas_Main.Children[7].Visibility = Visibility.Visible;
            else
                Canvas_Main.Children[7].Visibility = Visibility.Hidden;
        }
        //設定rainbow是否可用
        public void SetRainbowBlockEnabled(bool enable)
        {
            // Only toggles whether the rainbow block can be clicked; its visibility is set
            // separately by ShowRainbowBlock.
            Canvas_Main.Children[7].IsEnabled = enable;
        }
        //設定顏色格式
        public void SetColorType(int type)
        {
            // Type 1 shows the C8 palette, type 2 shows the GK41 palette, and any other value
            // shows the main palette. The stored index and the text boxes are not refreshed. For
            // example, index 7 chosen on C8 points to the rainbow block once the main palette is
            // shown, until GridViewSelectIndex is set again.
            switch (type)
            {
                case 1:
                    Canvas_Main.Visibility = Visibility.Hidden;
                    Canvas_C8.Visibility = Visibility.Visible;
                    Canvas_C8_GK41.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    Canvas_Main.Visibility = Visibility.Hidden;
                    Canvas_C8.Visibility = Visibility.Hidden;
                    Canvas_C8_GK41.Visibility = Visibility.Visible;
                    break;
                default:
                    Canvas_Main.Visibility = Visibility.Visible;
                    Canvas_C8.Visibility = Visibility.Hidden;
                    Canvas_C8_GK41.Visibility = Visibility.Hidden;
                    break;
            }
        }
        #endregion
    }
}
